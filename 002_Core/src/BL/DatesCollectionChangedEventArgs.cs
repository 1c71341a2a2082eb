/*
 * Carries a list of dates for a change notification; the list reference is stored as given, and
 * only this class or a subclass can replace it.
 */
using System;
using System.Collections.Generic;

namespace Core.BL
{
    public class DatesCollectionChangedEventArgs
    {
        List<DateTime> datesCollection;
        public List<DateTime> DatesCollection
        {
            get { return datesCollection; }
            protected set { datesCollection = value; }
        }
        public DatesCollectionChangedEventArgs(List<DateTime> DatesCollection)
        {
            this.DatesCollection = DatesCollection;
        }
    }
}
