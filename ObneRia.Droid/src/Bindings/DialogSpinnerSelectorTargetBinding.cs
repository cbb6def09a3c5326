/*
 * Connects an integer view-model property to a DialogSpinnerSelector's SelectedIndex in both
 * directions by default. Values from the view model are written through SetValueImpl. Once
 * SubscribeToEvents has attached the handler, each SelectedIndexChanged raised by the selector is
 * reported back with FireValueChanged. Dispose detaches that handler only if it was attached.
 */
using System;
using System.Reflection;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Platform.Platform;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Bindings
{
    public class DialogSpinnerSelectorTargetBinding
        : MvxPropertyInfoTargetBinding<DialogSpinnerSelector>
    {
        /// <summary>
        /// Set only after the handler is attached, so Dispose never removes a handler that
        /// SubscribeToEvents skipped because View was null.
        /// </summary>
        private bool _subscribed;

        public override Type TargetType => typeof(int);

        public override MvxBindingMode DefaultMode
            => MvxBindingMode.TwoWay;

        public DialogSpinnerSelectorTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            var dialogSpinnerSelector = target as DialogSpinnerSelector;
            if (dialogSpinnerSelector == null) return;
            // The selector clamps negatives and raises SelectedIndexChanged on every assignment,
            // so once subscribed a value of -1 is stored as 0 and reported back as 0.
            dialogSpinnerSelector.SelectedIndex = (int)value;
        }

        public override void SubscribeToEvents()
        {
            var dialogSpinnerSelector = View;
            if (dialogSpinnerSelector == null)
            {
                MvxBindingTrace.Trace(
                    MvxTraceLevel.Error,
                    "Error - MyView is null in DialogSpinnerSelectorTargetBinding");
                return;
            }

            _subscribed = true;
            dialogSpinnerSelector.SelectedIndexChanged += HandleSelectedIndexChanged;
        }

        private void HandleSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            var dialogSpinnerSelector = View;
            if (dialogSpinnerSelector == null) return;
            FireValueChanged(dialogSpinnerSelector.SelectedIndex);
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                var dialogSpinnerSelector = View;
                if (dialogSpinnerSelector != null)
                {
                    if (_subscribed)
                    {
                        dialogSpinnerSelector.SelectedIndexChanged -= HandleSelectedIndexChanged;
                        _subscribed = false;
                    }
                }
            }
        }
    }
}
