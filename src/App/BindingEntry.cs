/*
 * Holds one property binding: the callback to run when the property changes, and whether
 * PropertyBinder sends it through the property notifier or invokes it directly.
 */
using System;

namespace App
{
    public class BindingEntry
    {
        private bool overridable;

        private Action notify;

        public bool IsDeferred
        {
            get
            {
                return overridable;
            }
            set
            {
                overridable = value;
            }
        }

        public Action Callback
        {
            get
            {
                return notify;
            }
            set
            {
                notify = value;
            }
        }

        public BindingEntry()
        {
        }
    }
}
