/*
 * Holds methods that touch the events, properties and constructors that MvvmCross data binding
 * reaches through reflection. This includes widget events such as Click, CheckedChange and
 * ProgressChanged, and interfaces such as INotifyPropertyChanged and ICommand. Each lambda only
 * reads or assigns the member that binding uses, so the reference itself is what matters.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform.IoC;
using Android.App;

namespace ObneRia.Droid
{
	// a linker trick is used to stop assemblies being linked out 
	// - the trick ensures that binding setters are kept when the 
	// Xamarin Studio linker performs 'Link All assemblies'
	// for more details about this linker see
	// http://docs.xamarin.com/guides/ios/advanced_topics/linker
	public class LinkerPleaseInclude
	{
		public void Include (Button button)
		{
			button.Click += (s, e) => button.Text = button.Text ?? "";
		}

		public void Include (CheckBox checkBox)
		{
			checkBox.CheckedChange += (sender, args) => checkBox.Checked = !checkBox.Checked;
		}

		public void Include (Switch @switch)
		{
			@switch.CheckedChange += (sender, args) => @switch.Checked = !@switch.Checked;
		}

		public void Include (View view)
		{
			view.Click += (s, e) => view.ContentDescription = view.ContentDescription ?? "";
		}

		public void Include (TextView text)
		{
			text.AfterTextChanged += (sender, args) => text.Text = text.Text ?? "";
			// Hint is assigned outside the handler so that its setter is referenced as well as the
			// Text setter inside the handler.
			text.Hint = text.Hint ?? "";
		}

		public void Include (CheckedTextView text)
		{
			text.AfterTextChanged += (sender, args) => text.Text = text.Text ?? "";
			text.Hint = text.Hint ?? "";
		}

		public void Include (CompoundButton cb)
		{
			cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
		}

		public void Include (SeekBar sb)
		{
			sb.ProgressChanged += (sender, args) => sb.Progress = sb.Progress + 1;
		}

		public void Include (RadioGroup radioGroup)
		{
			// Calls Check with the CheckedId from the event args, which references RadioGroup's
			// selection method.
			radioGroup.CheckedChange += (sender, args) => radioGroup.Check(args.CheckedId);
		}

		public void Include (RadioButton radioButton)
		{
			radioButton.CheckedChange +=
				(sender, args) => radioButton.Checked = args.IsChecked;
		}

		public void Include (RatingBar ratingBar)
		{
			ratingBar.RatingBarChange +=
				(sender, args) => ratingBar.Rating = (float)(0 + ratingBar.Rating);
		}

		public void Include (Activity act)
		{
			act.Title = act.Title ?? "";
		}

		public void Include(INotifyCollectionChanged changed)
		{
			changed.CollectionChanged += (s, e) => {
				// The interpolated string reads every NotifyCollectionChangedEventArgs property,
				// so each of their getters is referenced.
				var test = $"{e.Action}{e.NewItems}{e.NewStartingIndex}{e.OldItems}{e.OldStartingIndex}";
			};
		}

		public void Include(ICommand command)
		{
			command.CanExecuteChanged += (s, e) =>
			{
				// References CanExecute and Execute together with the CanExecuteChanged event.
				if (command.CanExecute(null)) command.Execute(null);
			};
		}

		public void Include(MvxPropertyInjector injector)
		{
			// Referencing the parameterless constructor here keeps it available to the IoC
			// property injection.
			injector = new MvxPropertyInjector();
		}

		public void Include(INotifyPropertyChanged changed)
		{
			changed.PropertyChanged += (sender, e) => {
				var test = e.PropertyName;
			};
		}

        public void Include(MvxTaskBasedBindingContext context)
        {
            // References both Dispose and the parameterless constructor of the task-based binding
            // context.
            context.Dispose();
            var binding = new MvxTaskBasedBindingContext();
            binding.Dispose();
        }
    }
}
