/*
 * Supplies a RecyclerView that installs its own vertical linear layout manager and can trace
 * child-view activity to the console, plus that layout manager, which turns off predictive item
 * animations. Both types carry Java registration names so they can be named in Android layout XML.
 * Tracing depends on the name and debug properties, which can be set at any time and are read on
 * each call, so assigning them after inflation switches logging on without rebuilding the view.
 * Each traced override forwards to, or returns, what the base view does.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Android.Util;
using Android.Views;

namespace ObneRia.Droid
{
    /// <summary>
    /// The registered Java name lets layout inflation and the Android runtime find this managed
    /// class by that name.
    /// </summary>
    [Register("obneria.droid.LinearLayoutManagerExtended")]
    public class LinearLayoutManagerExtended : LinearLayoutManager
	{
        public LinearLayoutManagerExtended(Context context) : base(context) { }
        public LinearLayoutManagerExtended(Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { }
        public LinearLayoutManagerExtended(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        
        /// <summary>
        /// Used by the runtime when it wraps an existing Java instance; no managed setup runs here.
        /// </summary>
        protected LinearLayoutManagerExtended(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Returning false tells RecyclerView not to run the pre-layout pass that predictive add
        /// and remove animations need for this manager.
        /// </summary>
        public override bool SupportsPredictiveItemAnimations()
        {
            return false;
        }
    }

    [Register("obneria.droid.MvxRecyclerViewExtended")]
    public class MvxRecyclerViewExtended : MvxRecyclerView
	{
        public LinearLayoutManagerExtended Layoutmanager { get; set; }
        public string name { get; set; }
        public bool isDebug { get; set; }

        public MvxRecyclerViewExtended(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Only this constructor, the one inflation from XML attributes calls, attaches the
        /// child-view handlers and installs the layout manager; the other constructors leave the
        /// properties unset.
        /// </summary>
        public MvxRecyclerViewExtended(Context context, IAttributeSet attrs) :
            base(context, attrs)
		{
            // The handlers read the name and flag when an event fires, so subscribing before they
            // are reset below does no harm.
            ChildViewRemoved += (sender, e) => { if (!string.IsNullOrEmpty(name) && isDebug) { System.Console.WriteLine($"{name}.ChildViewRemoved({sender},{e})"); } };
            ChildViewAdded += (sender, e) => { if (!string.IsNullOrEmpty(name) && isDebug) { System.Console.WriteLine($"{name}.ChildViewAdded({sender},{e})"); } };
            ChildViewDetachedFromWindow += (sender, e) => { if (!string.IsNullOrEmpty(name) && isDebug) { System.Console.WriteLine($"{name}.ChildViewDetachedFromWindow({sender},{e})"); } };
            ChildViewAttachedToWindow += (sender, e) => { if (!string.IsNullOrEmpty(name) && isDebug) { System.Console.WriteLine($"{name}.ChildViewAttachedToWindow({sender},{e})"); } };

            name = "";
            isDebug = false;
            // Kept in a property so callers can reach the extended manager without casting.
            Layoutmanager = new LinearLayoutManagerExtended(context);
			SetLayoutManager(Layoutmanager);
		}

		public MvxRecyclerViewExtended(Context context, IAttributeSet attrs, int defStyle) :
			base(context, attrs, defStyle)
		{
        }

        public MvxRecyclerViewExtended(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) :
			base(context, attrs,defStyle, adapter)
		{
        }
        
		#region Diagnostics Functions 
		/// <summary>
		/// Logs the index, then passes back whatever the base lookup returns, untouched.
		/// </summary>
		public override View GetChildAt(int index)
		{
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.GetChildAt({index})");
            }

            var childView = base.GetChildAt(index);
            
            return childView;
		}
        public override RecyclerView.ViewHolder GetChildViewHolder(View child)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.GetChildViewHolder({child})");
            }

            var cv = base.GetChildViewHolder(child);

            return cv;
        }
        public override void AddView(View child)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.AddView({child})");
            }
            base.AddView(child);
        }
        public override void AddView(View child, int width, int height)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.AddView({child},{width},{height})");
            }
            base.AddView(child, width, height);
        }
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.AddView({child},{index},{@params})");
            }
            base.AddView(child, index, @params);
        }
        public override void OnViewAdded(View child)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.OnViewAdded({child})");
            }
            base.OnViewAdded(child); 
        }
        #endregion Diagnostics Functions 
    }
}
