/*
 * Shows a list of strings in a themed dialog and tracks which one is chosen. The caller fills
 * DialogItemLists before the dialog starts. OnStart then builds a SpinnerDialogAdapter over a copy
 * of that list and positions it at the current index. Tapping a row assigns SelectedIndex, which
 * raises SelectedIndexChanged, and then dismisses the dialog. The adapter reads the dialog's
 * SelectedIndex to draw the chosen row in bold. The listener classes wrap C# delegates as Java
 * listener objects.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ObneRia.Droid.HelperClasses
{
    public class DialogSpinnerSelector : Dialog
    {
        List<string> dialogItemLists;                
        int selectedIndex;
        readonly Activity activity;

        public List<string> DialogItemLists
        {
            get => dialogItemLists;
            set
            {
                dialogItemLists = value;
            }
        }

        public event EventHandler SelectedIndexChanged;
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                // Negative input is clamped, so -3 becomes 0; the event is raised on every
                // assignment, even when the index does not change.
                selectedIndex = (value < 0) ? 0 : value;

                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        public ListView List { get; set; }

        public DialogSpinnerSelector(Android.Content.Context context, Activity activity, int themeResId, string title) : base(context, themeResId)
        {
            // The layout must contain a ListView with id spinner_dialog, which OnStart looks up.
            SetContentView(Resource.Layout.spinner_selection_view_merge);
            SetTitle(title);
            this.activity = activity;
        }

        protected override void OnStart()
        {
            
            List = FindViewById<ListView>(Resource.Id.spinner_dialog);

            // dialogItemLists must be non-null here because ToArray is called on it; the adapter
            // holds the copied array, so later changes to the list are not seen until OnStart runs
            // again.
            List.Adapter = new SpinnerDialogAdapter(this, activity, dialogItemLists.ToArray());
            List.OnItemClickListener = new OnItemClickListener((parent, view, position, id) =>
            {
                SelectedIndex = position;
                Dismiss();
                return;
            });
            // Positions the list at the current index when the dialog opens.
            List.SetSelection(selectedIndex);
            base.OnStart(); 
        }
    }

    public class OnItemClickListener : Java.Lang.Object, Android.Widget.AdapterView.IOnItemClickListener
    {
        /// <summary>
        /// OnItemClick forwards every click to this delegate; a null delegate makes clicks do
        /// nothing.
        /// </summary>
        public OnItemClickListener(Action<AdapterView, View, int, long> OnItemClickEvent) => this.OnItemClickEvent = OnItemClickEvent;
        private Action<AdapterView, View, int, long> OnItemClickEvent { get; set; }
        public void OnItemClick(AdapterView parent, View view, int position, long id) => OnItemClickEvent?.Invoke(parent, view, position, id);
    }

    public class OnItemSelectedListener : Java.Lang.Object, Android.Widget.AdapterView.IOnItemSelectedListener
    {
        public OnItemSelectedListener(Action<AdapterView, View, int, long> OnItemSelectedEvent) => this.OnItemSelectedEvent = OnItemSelectedEvent;
        private Action<AdapterView, View, int, long> OnItemSelectedEvent { get; set; }
        public void OnItemSelected(AdapterView parent, View view, int position, long id) => OnItemSelectedEvent?.Invoke(parent, view, position, id);
        private Action<AdapterView> OnNothingSelectedEvent { get; set; }
        public void OnNothingSelected(AdapterView parent) => OnNothingSelectedEvent?.Invoke(parent);
    }

    public class SpinnerDialogAdapter : BaseAdapter<string>
    {
        private Android.App.Activity _activity;

        public string[] SpinnerDialogArray { get; set; }
        public int SelectedIndex { get; set; }
        private DialogSpinnerSelector spinnerSelector;
        public SpinnerDialogAdapter(DialogSpinnerSelector spinnerSelector, Android.App.Activity activity, string[] spinnerDialogArray)
        {
            this.spinnerSelector = spinnerSelector;
            SpinnerDialogArray = spinnerDialogArray;
            _activity = activity;
        }

        public override long GetItemId(int position)
        {

            // Positions double as item ids.
            return position;

        }

        public override string this[int position]
        {
            get { return SpinnerDialogArray[position]; }
        }

        public override int Count
        {
            get { return SpinnerDialogArray.Length; }
        }

        /// <summary>
        /// Inflates a new row on every call and stores its holder in the row's Tag. The text is
        /// bold only when the position equals the dialog's SelectedIndex; for example, row 2 is
        /// bold while SelectedIndex is 2.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            SpinnerItemsHolder holder = new SpinnerItemsHolder();

            view = _activity.LayoutInflater.Inflate(Resource.Layout.spinner_item_merge, null);
            holder.txtSpinnerOptionsItems = view.FindViewById<TextView>(Resource.Id.text_spinner_item);
            view.Tag = holder;

            TextView textView = holder.txtSpinnerOptionsItems;
            textView.Text = SpinnerDialogArray[position];
            if (spinnerSelector.SelectedIndex == position)
            {
                textView.SetTypeface(textView.Typeface, Android.Graphics.TypefaceStyle.Bold);
            }
            else
            {
                textView.SetTypeface(textView.Typeface, Android.Graphics.TypefaceStyle.Normal);
            }

            return view;
        }

        public class SpinnerItemsHolder : Java.Lang.Object
        {
            public TextView txtSpinnerOptionsItems;
        }
    }
    
}
