using System;
using Android.Content;

namespace ObneRia.Droid
{
    /// <summary>
    /// Adapts a .NET delegate to a dialog's button listener or to its multi-choice item listener,
    /// whichever the constructor was given.
    /// </summary>
    public class ContactDialogOnClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener, IDialogInterfaceOnMultiChoiceClickListener
    {
        private readonly Action<IDialogInterface, int> onClick;
        private readonly Action<IDialogInterface, int, bool> onMultiChoiceClick;

        public ContactDialogOnClickListener(Action<IDialogInterface, int, bool> onMultiChoiceClick)
        {
            this.onMultiChoiceClick = onMultiChoiceClick;
        }

        public ContactDialogOnClickListener(Action<IDialogInterface, int> onClick)
        {
            this.onClick = onClick;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            onClick?.Invoke(dialog, which);
        }

        public void OnClick(IDialogInterface dialog, int which, bool isChecked)
        {
            onMultiChoiceClick?.Invoke(dialog, which, isChecked);
        }
    }
}
