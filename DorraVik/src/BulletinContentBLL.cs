/*
 * Passes bulletin content calls straight through to BulletinContentDao, building a new DAO object
 * inside every method and returning its result unchanged. The class keeps no state between calls
 * and adds no checks of its own.
 */
using System;
using System.Collections.Generic;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    public class BulletinContentBLL
    {
        public bool InsertBulletinContent(BulletinContent bulletinContent)
        {
            return new BulletinContentDao().InsertBulletinContent(bulletinContent);
        }
        /// <summary>
        /// Field-by-field overload of the insert above; the dates arrive as strings and are handed
        /// over unparsed.
        /// </summary>
        public bool InsertBulletinContent(int FlowId, string Ttitle, string Content, string Oper, string OperDate, string ExpiryDate)
        {
            return new BulletinContentDao().InsertBulletinContent(FlowId, Ttitle, Content, Oper, OperDate, ExpiryDate);
        }

        public bool DeleteBulletinContent(int Id)
        {
            return new BulletinContentDao().DeleteBulletinContent(Id);
        }

        public int GetBulletinContentMaxFlowId()
        {
            return new BulletinContentDao().GetBulletinContentMaxFlowId();
        }

        public bool UpdateBulletinContentMaxFlowId(int maxFlowId, DateTime dtStart,int count)
        {
            return new BulletinContentDao().UpdateBulletinContentMaxFlowId(maxFlowId, dtStart, count);
        }

        public List<BulletinContent> LoadAll()
        {
            return new BulletinContentDao().LoadAll();
        }

        /// <summary>
        /// The where text reaches the DAO exactly as the caller wrote it.
        /// </summary>
        public System.Data.DataTable GetList(string where)
        {
            return new BulletinContentDao().GetList(where);
        }

        public bool SetBulletinContentRead(int FlowId)
        {
            return new BulletinContentDao().SetBulletinContentRead(FlowId);
        }
    }

}
