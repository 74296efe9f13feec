/*
 * Event data for an operation on one named entity: the operation type, progress stage and finish
 * type, plus optional summary and detail messages.
 */
using System;
using System.Windows.Forms;
using JalnoVo;
using MiraRen;

namespace PriroVex
{
    public class EntityEventArgs : EventArgs
    {
        /// <summary>
        /// Both messages default to empty strings, so they are null only if a caller passes null or
        /// sets them later.
        /// </summary>
        public EntityEventArgs(string entityName, OperType operType, OperProgressType progressType, OperFinishType finishType, string message = "", string detailMessage = "")
        {
            EntityName = entityName;
            OperType = operType;
            ProgressType = progressType;
            FinishType = finishType;
            Message = message;
            DetailMessage = detailMessage;
        }

        public string EntityName
        {
            get;
            set;
        }
        public OperFinishType FinishType
        {
            get;
            set;
        }
        public OperProgressType ProgressType
        {
            get;
            set;
        }
        public OperType OperType
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public string DetailMessage
        {
            get;
            set;
        }
    }
}
