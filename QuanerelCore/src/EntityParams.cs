/*
 * Bundles query options for entity lookups: field selection, a single field/value filter, user and
 * SQL filters, ordering, paging and a match mode.
 */
using Quanerel.Core;

namespace Quanerel.Core
{
    public class EntityParams
    {
        /// <summary>
        /// Both constructors set OprMode to DoubleLike; other properties stay null unless assigned
        /// or passed to the second constructor.
        /// </summary>
        public EntityParams()
        {
            this.OprMode = OprMode.DoubleLike;
        }

        public EntityParams(IPagerInfo pagerInfo, string fieldName=null, string fieldValue=null)
        {
            this.OprMode = OprMode.DoubleLike;
            this.PagerInfo = pagerInfo;
            this.FieldName = fieldName;
            this.FieldValue = fieldValue;
        }

        public string SelectedFields { get; set; }
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        public string UserFilter { get; set; }
        public OprMode OprMode { get; set; }
        public IPagerInfo PagerInfo { get; set; }
        public string SqlFilter { get; set; }
        public string OrderBy { get; set; }
        

    }
}
