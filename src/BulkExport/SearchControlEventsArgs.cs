using System;

namespace MArcImportExport.BulkExport
{
        /// <summary>
        /// What a search control asks of the page that holds it.
        /// </summary>
        public enum SearchControlAction
        {
            Add,
            Remove,
            Change,
            KeyDown,
            Load
        }

        /// <summary>
        /// Carries the action a search control raised to its event handlers.
        /// </summary>
        public class SearchControlEventsArgs : EventArgs
    {

        /// <summary>
        /// Set only in the constructor, so handlers cannot change the action.
        /// </summary>
        private SearchControlAction action;
        public SearchControlAction Action { get { return action; } }

        public SearchControlEventsArgs(SearchControlAction action)
            : base()
        {
                this.action = action;
            } // end constructor SearchControlEventsArgs
    } // end class SearchControlEventsArgs
} // end namespace
