/*
 * Wraps the MvvmCross RecyclerView adapter so that each overridden lifecycle callback can write a
 * trace line to the console before passing the call unchanged to the base adapter. Tracing happens
 * only when the adapter was given a non-empty name and the debug flag was set at construction.
 * Both are read-only afterwards, so the choice holds for the adapter's whole life. The name
 * prefixes each message, so output from several adapters on one screen can be told apart.
 */
using System;
using System.Collections.Specialized;
using Android.Support.V7.Widget;
using Java.Lang;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace ObneRia.Droid
{
    public class MvxRecyclerAdapterExtended : MvxRecyclerAdapter
    {
        /// <summary>
        /// Prefix for every trace line; an empty name silences tracing even when the debug flag is
        /// true.
        /// </summary>
        public readonly string name;
        public readonly bool isDebug;

        /// <summary>
        /// Both optional arguments default to off, so calling with only the binding context behaves
        /// exactly like the base adapter.
        /// </summary>
        public MvxRecyclerAdapterExtended(IMvxAndroidBindingContext bindingContext, string name="", bool isDebug=false)
           : base(bindingContext)
        {
            this.name = name;
            this.isDebug = isDebug;
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            // The log line is written before the base call, so the trace shows the attach before
            // any work the base adapter does for it.
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.OnViewAttachedToWindow({holder})");
            }
            base.OnViewAttachedToWindow(holder);
        }
        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.OnViewDetachedFromWindow({holder})");
            }
            base.OnViewDetachedFromWindow(holder);
        }
        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.OnAttachedToRecyclerView({recyclerView})");
            }
            base.OnAttachedToRecyclerView(recyclerView);
        }
        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.OnDetachedFromRecyclerView({recyclerView})");
            }
            base.OnDetachedFromRecyclerView(recyclerView);
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.OnBindViewHolder({holder}, {position})");
            }
            base.OnBindViewHolder(holder, position);
        }
     
        /// <summary>
        /// Runs when the bound items collection raises a change; the event arguments are printed in
        /// their default string form before the base adapter applies the change.
        /// </summary>
        protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.OnItemsSourceCollectionChanged({sender}, {e})");
            }
            base.OnItemsSourceCollectionChanged(sender, e);
        }
        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.OnViewRecycled({holder})");
            }
            base.OnViewRecycled(holder);
        }
     
        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(name) && isDebug)
            {
                System.Console.WriteLine($"{name}.NotifyDataSetChanged({e})");
            }
            base.NotifyDataSetChanged(e);
        }
    }
}
