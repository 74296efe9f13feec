using System;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using Quanerel.Core;

using VelleVel;

namespace BravoVo
{
    partial class RetailFunSelect
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panCon = new System.Windows.Forms.TableLayoutPanel();
            this.hotKeyButton0 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton1 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton2 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton3 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.OnlineTime = new System.Windows.Forms.Timer(this.components);
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // panCon
            // 
            this.panCon.ColumnCount = 4;
            this.panCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.panCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.panCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.panCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.panCon.Controls.Add(this.hotKeyButton0, 0, 0);
            this.panCon.Controls.Add(this.hotKeyButton1, 1, 0);
            this.panCon.Controls.Add(this.hotKeyButton2, 2, 0);
            this.panCon.Controls.Add(this.hotKeyButton3, 3, 0);
            this.panCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panCon.Location = new System.Drawing.Point(0, 0);
            this.panCon.Margin = new System.Windows.Forms.Padding(0);
            this.panCon.Name = "panCon";
            this.panCon.RowCount = 1;
            this.panCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.panCon.Size = new System.Drawing.Size(410, 70);
            this.panCon.TabIndex = 0;
            // 
            // hotKeyButton0
            // 
            this.hotKeyButton0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(243)))), ((int)(((byte)(247)))));
            this.hotKeyButton0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton0.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButton0.IsPaintBorder = false;
            this.hotKeyButton0.labHotKey = "";
            this.hotKeyButton0.labId = "10011";
            this.hotKeyButton0.labStr = "钱箱";
            this.hotKeyButton0.labStrColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(73)))), ((int)(((byte)(80)))));
            this.hotKeyButton0.labStrFont = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.hotKeyButton0.Location = new System.Drawing.Point(2, 2);
            this.hotKeyButton0.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton0.Name = "hotKeyButton0";
            this.hotKeyButton0.Size = new System.Drawing.Size(98, 66);
            this.hotKeyButton0.TabIndex = 6;
            this.hotKeyButton0.Click += new System.EventHandler(this.hotKey_Click);
            // 
            // hotKeyButton1
            // 
            this.hotKeyButton1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(243)))), ((int)(((byte)(247)))));
            this.hotKeyButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton1.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButton1.IsPaintBorder = false;
            this.hotKeyButton1.labHotKey = "";
            this.hotKeyButton1.labId = "10004";
            this.hotKeyButton1.labStr = "挂单";
            this.hotKeyButton1.labStrColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(73)))), ((int)(((byte)(80)))));
            this.hotKeyButton1.labStrFont = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.hotKeyButton1.Location = new System.Drawing.Point(104, 2);
            this.hotKeyButton1.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton1.Name = "hotKeyButton1";
            this.hotKeyButton1.Size = new System.Drawing.Size(98, 66);
            this.hotKeyButton1.TabIndex = 5;
            this.hotKeyButton1.Click += new System.EventHandler(this.hotKey_Click);
            // 
            // hotKeyButton2
            // 
            this.hotKeyButton2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(243)))), ((int)(((byte)(247)))));
            this.hotKeyButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton2.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButton2.IsPaintBorder = false;
            this.hotKeyButton2.labHotKey = "";
            this.hotKeyButton2.labId = "115";
            this.hotKeyButton2.labStr = "会员管理";
            this.hotKeyButton2.labStrColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(73)))), ((int)(((byte)(80)))));
            this.hotKeyButton2.labStrFont = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.hotKeyButton2.Location = new System.Drawing.Point(206, 2);
            this.hotKeyButton2.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton2.Name = "hotKeyButton2";
            this.hotKeyButton2.Size = new System.Drawing.Size(98, 66);
            this.hotKeyButton2.TabIndex = 62;
            this.hotKeyButton2.Click += new System.EventHandler(this.hotKey_Click);
            // 
            // hotKeyButton3
            // 
            this.hotKeyButton3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(243)))), ((int)(((byte)(247)))));
            this.hotKeyButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton3.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButton3.IsPaintBorder = false;
            this.hotKeyButton3.labHotKey = "";
            this.hotKeyButton3.labId = "10021";
            this.hotKeyButton3.labStr = "更多";
            this.hotKeyButton3.labStrColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(73)))), ((int)(((byte)(80)))));
            this.hotKeyButton3.labStrFont = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.hotKeyButton3.Location = new System.Drawing.Point(308, 2);
            this.hotKeyButton3.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton3.Name = "hotKeyButton3";
            this.hotKeyButton3.Size = new System.Drawing.Size(100, 66);
            this.hotKeyButton3.TabIndex = 62;
            this.hotKeyButton3.Click += new System.EventHandler(this.labButton1_Click);
            // 
            // OnlineTime
            // 
            this.OnlineTime.Tick += new System.EventHandler(this.OnlineTime_Tick);
            // 
            // RetailFunSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panCon);
            this.Name = "RetailFunSelect";
            this.Size = new System.Drawing.Size(410, 70);
            this.panCon.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TableLayoutPanel panCon;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton1;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton0;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton2;
        private UserControls.Btn.HotKeyButton hotKeyButton3;
        private Timer OnlineTime;
    }
}
