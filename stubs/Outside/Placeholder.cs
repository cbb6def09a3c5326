namespace MvvmCross.Platform { }
