/*
 * Shows a list row with a sequence number, item id, barcode and item name, plus insert, move and
 * delete links. Each link's MouseDown is raised again as one of the row's own events, with the row
 * as sender, so a single handler on the host can tell which row was used.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;

namespace BravoVo.UserControls
{
    public partial class ReserveItemDetail : UserControl
    {
        public int moveflag = 0;
        public ReserveItemDetail(int seq, string barcode, string itemId, string itemName)
        {
            InitializeComponent();
            this.labseq.Text = seq.ToString();
            this.labbarcode.Text = barcode;
            this.labitemId.Text = itemId;
            this.labitemName.Text = itemName;

        }
        public string ItemId
        {
            get
            {
                return this.labitemId.Text;
            }
        }
        public string index
        {
            get
            {
                return this.labseq.Text;
            }
            set
            {
                this.labseq.Text = value;
            }
        }

        /// <summary>
        /// Both move links share this handler. The last character of the clicked label's name (0
        /// from labMove0, 2 from labMove2) is stored in moveflag before eleMoveClick fires, so
        /// handlers can read it to tell the direction.
        /// </summary>
        private void moveClick(object sender, MouseEventArgs e)
        {
            if (eleMoveClick != null)
            {
                moveflag = BaseUtil.VarToInt((sender as Label).Name.Last().ToString());
                eleMoveClick(this, e);
            }
        }
        private void deleteClick(object sender, MouseEventArgs e)
        {
            if (eleDeleteClick != null)
            {
                eleDeleteClick(this, e);
            }
        }

        private void InserClick(object sender, MouseEventArgs e)
        {
            if (eleInserClick != null)
            {
                eleInserClick(this, e);
            }
        }

        public event EventHandler eleInserClick;
        public event EventHandler eleMoveClick;
        public event EventHandler eleDeleteClick;
    }
}
