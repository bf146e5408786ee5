/*
 * Search request keyed on a point in time, which starts at the current local time.
 */
using System;
using Calririx.GpxExplorer.Data;
using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Workspace
{
    public class SearchDateTimeRequest : SearchRequest
    {
        DateTime dateTime;

        public SearchDateTimeRequest()
        {
            this.DateTime = System.DateTime.Now;
        }

        public DateTime DateTime
        {
            get
            {
                return dateTime;
            }
            // Keeps StringRepresentation in step with the value, formatted in the current culture,
            // then calls OnChanged. The constructor goes through this setter, so the text is
            // filled from the start.
            set
            {
                dateTime = value;
                this.OnPropertyChanged("DateTime");

                this.StringRepresentation = dateTime.ToString();

                OnChanged();
            }
        }

        public override String ToString()
        {
            return dateTime.ToString();
        }
    }
}
