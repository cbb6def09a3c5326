/*
 * Supplies a RecyclerView cache extension that never provides a view: returning null for every
 * position and type sends the recycler on to its usual sources, the recycled view pool or a newly
 * created holder.
 */
using System;
using Android.Runtime;
using Android.Support.V7.Widget;

namespace ObneRia.Droid
{
    public class RecyclerViewCacheExtensionExtended: RecyclerView.ViewCacheExtension
    {
        public RecyclerViewCacheExtensionExtended():base() { }
        protected RecyclerViewCacheExtensionExtended(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        
        public override Android.Views.View GetViewForPositionAndType(RecyclerView.Recycler recycler, int position, int type)
        {
            return null;
        }
    }
}
