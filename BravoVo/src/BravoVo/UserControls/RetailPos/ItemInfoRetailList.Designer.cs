using System.ComponentModel;
using System.Windows.Forms;

namespace BravoVo.UserControls.RetailPos
{
    public partial class ItemInfoRetailList
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components;

        private TableLayoutPanel tab;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // ItemInfoRetailList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb( 251, 251, 251 );
            BorderStyle = BorderStyle.FixedSingle;
            Name = "ItemInfoRetailList";
            Size = new System.Drawing.Size( 521, 384 );
            Load += ItemInfoRetailList_Load;
            ResumeLayout(false);
        }

        #endregion
    }
}
