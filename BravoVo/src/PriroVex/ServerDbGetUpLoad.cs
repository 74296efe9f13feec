/*
 * Decides for one entity agent whether it has local records to upload, based on the agent's
 * NeedUpload attribute and the list the agent returns from GetToUploadEntityList.
 */
using System.Collections.Generic;
using MiraRen;

namespace PriroVex
{
    public class ServerDbGetUpLoad : SQLiteHelper
    {
        private IList<EntityAgent> _notUploadRecs;
        private EntityAgent _entityAgent;

        public ServerDbGetUpLoad(EntityAgent entityAgent)
        {
            this.EntityAgent = entityAgent;
        }

        public bool IsNeedUploadData()
        {
            if (!this.EntityAgent.GetAttr<NeedUploadAttribute>().NeedUpload)
                return false;

            if (NotUploadRecs.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Loaded on first read: an empty list when upload is off, otherwise the agent's list. The
        /// setter can replace the list, and setting it to null makes the next read load it again.
        /// </summary>
        public IList<EntityAgent> NotUploadRecs
        {
            get
            {
                if (_notUploadRecs == null)
                {
                    _notUploadRecs = new List<EntityAgent>();
                    if (this.EntityAgent.GetAttr<NeedUploadAttribute>().NeedUpload)
                        _notUploadRecs = this.EntityAgent.GetToUploadEntityList();
                }
                return _notUploadRecs;
            }
            set { _notUploadRecs = value; }
        }

        public EntityAgent EntityAgent
        {
            get { return _entityAgent; }
            set { _entityAgent = value; }
        }
    }
}
