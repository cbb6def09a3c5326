/*
 * Wraps RecyclerView's pool of recycled view holders so that each pool operation can write a
 * console trace when a non-empty name and the debug flag were given at construction. The pooling
 * itself is left entirely to the base class.
 */
using System;
using Android.Support.V7.Widget;

namespace ObneRia.Droid
{
	public class RecycledViewPoolExtended : RecyclerView.RecycledViewPool
	{
        public readonly string name;
        public readonly bool isDebug;

        public RecycledViewPoolExtended(string name = "", bool isDebug = false)
		{
            this.name = name;
            this.isDebug = isDebug;
        }

        public override RecyclerView.ViewHolder GetRecycledView(int viewType)
        {
            // The base call runs first so the trace can report the holder it returned, which is
            // null when the pool has none of that type.
            RecyclerView.ViewHolder holder = base.GetRecycledView(viewType);

            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.GetRecycledView({viewType}) returns {holder}");
            }

            return holder;
        }
        public override int GetRecycledViewCount(int viewType)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.GetRecycledViewCount({viewType})");
            }

            return base.GetRecycledViewCount(viewType);
        }
        /// <summary>
        /// The trace comes before the base call, which may discard the holder if the pool for its
        /// type is already full.
        /// </summary>
        public override void PutRecycledView(RecyclerView.ViewHolder scrap)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.PutRecycledView({scrap})");
            }

            base.PutRecycledView(scrap);

        }
        public override void SetMaxRecycledViews(int viewType, int max)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.SetMaxRecycledViews({viewType}, {max})");
            }
            
            base.SetMaxRecycledViews(viewType, max);
        }
    }
}
