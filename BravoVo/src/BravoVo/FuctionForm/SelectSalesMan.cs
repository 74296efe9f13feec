/*
 * Shows a scrollable pick list of assistants and hands the chosen one's Id and display name back
 * to the caller. The constructor stores the list, Load builds one 30-pixel row control per entry
 * inside an auto-sized inner panel, and a hand-driven scroll bar moves that panel by negative
 * offsets inside its fixed container. At most one row is highlighted at a time: clicks, Up/Down
 * keys and typing in the text box all move the highlight, and typing also rebuilds the rows from
 * an Id filter. Enter or the confirm button copies the highlighted row into AssistantId and
 * AssistantName and closes with OK.
 */
using BravoVo.App_Code;
using BravoVo.UserControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.FuctionForm
{
    public partial class SelectSalesMan : Form
    {
        /// <summary>
        /// The list is only stored here; rows are built later, in Load.
        /// </summary>
        public SelectSalesMan(List<JalnoVo.Assistant> assistanList)
        {
            InitializeComponent();
            this.assistanList = assistanList;
        }

        #region ---Form---
        private void SelectSalesMan_Load(object sender, EventArgs e)
        {
            txtAssistant.Size = new System.Drawing.Size(155, 26);
            // Mono stacks the controls after this empty (zero-width) label above the others: it goes first
            label5.BringToFront();
            LoadpanpanAssistList();
        }

        private void LoadpanpanAssistList()
        {
            if (assistanList != null)
            {
                panAssistList = new Panel();
                panAssistList.AutoSize = true;
                // Width matches the container; the height starts at 0 and relies on AutoSize
                // growing it to the total height of the docked rows, which the overflow check
                // below compares.
                panAssistList.Size = new System.Drawing.Size(panAssistCon.Width, 0);
                panAssistCon.Controls.Add(panAssistList);

                foreach (JalnoVo.Assistant assistantModel in assistanList)
                {
                    AssistantSelect control = new AssistantSelect();
                    // The 1-based position of the first entry that IndexOf matches in the full
                    // list, so row numbers follow the source order.
                    control.num = assistanList.IndexOf(assistantModel) + 1;
                    control.Id = assistantModel.Id;
                    if (string.IsNullOrEmpty(assistantModel.Id))
                    { 
                        control.elename = assistantModel.Name;
                    }
                    else
                    {
                        control.elename = "[" + assistantModel.Id + "]" + assistantModel.Name;
                    }
                    // keyUp and keyDown treat a lower index in Controls as higher on screen, so
                    // their scroll checks depend on this docking order.
                    control.Dock = DockStyle.Bottom;
                    control.Height = (30);
                    control.Click += new EventHandler(assistanele_Click);
                    panAssistList.Controls.Add(control);
                }
                if (panAssistList.Height > panAssistCon.Height)
                {
                    // With Maximum set to the list height and LargeChange to the visible height,
                    // the highest value the user can scroll to is listHeight - containerHeight +
                    // 1.
                    vScrollBar2.Maximum = panAssistList.Height;
                    vScrollBar2.LargeChange = panAssistCon.Height;
                    vScrollBar2.Scroll += new ScrollEventHandler(vScrollBar2_Scroll);
                    vScrollBar2.Visible = true;
                    // Preselects any row whose Id equals the text already in the box; with no
                    // match nothing is highlighted.
                    List<AssistantSelect> control = panAssistList.Controls.Cast<AssistantSelect>().Where(a => a.Id == txtAssistant.Text).ToList();
                    if (control.Count() > 0)
                    {
                        assistanele_Click(control.First(), null);
                        // The row's bottom edge minus the current scroll offset; a result above
                        // the container height means the row is below the visible area.
                        if (control.First().Location.Y + control.First().Height - (Math.Abs(panAssistList.Location.Y)) > panAssistCon.Height)
                        {
                            // Scrolls so the row ends up about mid-view: for container 364 and a
                            // row at Y 600 with height 30, 630 - 364 + 182 = 448.
                            int vscrollbarValue = control.First().Location.Y + control.First().Height - panAssistCon.Height + (panAssistCon.Height / 2);
                            // Caps the offset so the list bottom does not scroll above the
                            // container bottom; with a list height of 700 the 448 above becomes
                            // 336.
                            if (vscrollbarValue > panAssistList.Height - panAssistCon.Height)
                            {
                                vscrollbarValue = panAssistList.Height - panAssistCon.Height;
                            }
                            vScrollBar2.Value = vscrollbarValue;
                            // Setting Value does not raise Scroll, so the handler is called
                            // directly to move the panel.
                            this.vScrollBar2_Scroll(null, null);
                        }
                    }
                }
                else
                {
                    // The list fits without scrolling, so only the preselection is done.
                    List<AssistantSelect> control = panAssistList.Controls.Cast<AssistantSelect>().Where(a => a.Id == txtAssistant.Text).ToList();
                    if (control.Count() > 0)
                    {
                        assistanele_Click(control.First(), null);
                    }
                }
            }
        }
        #endregion
        #region ---Props---
        List<JalnoVo.Assistant> assistanList;
        Panel panAssistList;
        /// <summary>
        /// Output fields read by the caller after the dialog closes with OK; they stay null
        /// otherwise.
        /// </summary>
        public string AssistantId;
        public string AssistantName;
        /// <summary>
        /// ORs extra Win32 extended-style bits into the window's creation parameters; the second
        /// bit is added only when the setting string is exactly "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x00080000;
                }
                return cp;
            }
        }
        #endregion
        #region ---Events---
        /// <summary>
        /// Shared by row clicks, preselection and arrow keys; sender must be an AssistantSelect
        /// row.
        /// </summary>
        private void assistanele_Click(object sender, EventArgs e)
        {
            // Only the first highlighted row is cleared, so the code depends on never having more
            // than one highlighted.
            List<AssistantSelect> control = panAssistList.Controls.Cast<AssistantSelect>().Where(a => a.IsHighLight == true).ToList();
            if (control.Count() > 0)
            {
                control.First().IsHighLight = false;
            }
            (sender as AssistantSelect).IsHighLight = true;
            txtAssistant.Text = (sender as AssistantSelect).Id; ;
            // Recording the text here makes the next txtAssistant_KeyUp return early instead of
            // refiltering on the Id just placed in the box.
            selectStr = txtAssistant.Text;
        }
        private void btn_close_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
        #region ---Methods---

        /// <summary>
        /// Maps the scroll value to a negative top offset: value 120 puts the inner panel at Y
        /// -120.
        /// </summary>
        private void vScrollBar2_Scroll(object sender, ScrollEventArgs e)
        {
            panAssistList.Location = new Point(0, vScrollBar2.Value * -1);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    // Up and Down return true so the text box and the focused control never see
                    // them.
                    case Keys.Up:
                        this.keyUp();
                        return true;
                    case Keys.Down:
                        this.keyDown();
                        return true;
                    // Enter and Escape run their actions and then fall through to the base
                    // handler.
                    case Keys.Enter:
                        this.btn_use_Click(null, null);
                        break;
                    case Keys.Escape:
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Returns the first highlighted row, or null when none is highlighted.
        /// </summary>
        private AssistantSelect getAssistantHeightele()
        {
            AssistantSelect ret = null;
            List<AssistantSelect> control = panAssistList.Controls.Cast<AssistantSelect>().Where(a => a.IsHighLight == true).ToList();
            if (control.Count() > 0)
            {
                ret = control.First();
            }
            return ret;
        }

        /// <summary>
        /// Does nothing when no row is highlighted or the top row already is.
        /// </summary>
        public void keyUp()
        {
            if (this.getAssistantHeightele() == null)
            {
                return;
            }
            List<AssistantSelect> assistanceList = panAssistList.Controls.Cast<AssistantSelect>().ToList();
            int selectIndex = assistanceList.IndexOf(this.getAssistantHeightele()) - 1;
            if (selectIndex > -1)
            {
                this.assistanele_Click(assistanceList[selectIndex], null);
                // True when the new row's top is above the visible top: offset -300 with the row
                // at Y 270 gives -30.
                if ((assistanceList[selectIndex].Location.Y - (Math.Abs(panAssistList.Location.Y))) < 0)
                {
                    // Aligns the row's top with the container's top; 270 in that example.
                    vScrollBar2.Value = Math.Abs(assistanceList[selectIndex].Location.Y);
                    this.vScrollBar2_Scroll(null, null);
                }
            }
        }

        /// <summary>
        /// With nothing highlighted, the first Down highlights row 0; on the last row it does
        /// nothing.
        /// </summary>
        public void keyDown()
        {
            List<AssistantSelect> assistanceList = panAssistList.Controls.Cast<AssistantSelect>().ToList();
            int selectIndex = 0;
            if (this.getAssistantHeightele() != null)
            {
                selectIndex = assistanceList.IndexOf(this.getAssistantHeightele()) + 1;
            }
            if (selectIndex < assistanceList.Count())
            {
                this.assistanele_Click(assistanceList[selectIndex], null);
                // True when the row's bottom passes below the visible area: container 364, offset
                // 0, row at Y 360 with height 30 gives 390.
                if ((assistanceList[selectIndex].Location.Y + assistanceList[selectIndex].Height - (Math.Abs(panAssistList.Location.Y))) > panAssistCon.Height)
                {
                    // Aligns the row's bottom with the container's bottom: 390 - 364 = 26.
                    vScrollBar2.Value = assistanceList[selectIndex].Location.Y + assistanceList[selectIndex].Height - panAssistCon.Height;
                    this.vScrollBar2_Scroll(null, null);
                }
            }
        }

        /// <summary>
        /// Starting value that differs from the text box content, so the first key release with
        /// other text runs the filter.
        /// </summary>
        private string selectStr = "-1";
        private void txtAssistant_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys that leave the text unchanged, such as arrows, skip the rebuild.
            if (selectStr == txtAssistant.Text)
            {
                return;
            }
            selectStr = txtAssistant.Text;
            // Case-sensitive substring match on Id; entries with a null Id never appear after
            // filtering, and empty text keeps every other entry.
            List<JalnoVo.Assistant> retAssistan = assistanList.Where(a => a.Id != null && a.Id.Contains(txtAssistant.Text)).ToList();
            // Resets the offset before the rows are rebuilt, so the new list starts at its top.
            panAssistList.Location = new Point(0, 0);
            panAssistList.Controls.Clear();
            panAssistList.Height = 0;
            if (retAssistan != null)
            {
                foreach (JalnoVo.Assistant assistantModel in retAssistan)
                {
                    AssistantSelect control = new AssistantSelect();
                    // Numbers come from the full list, so filtered rows keep their original
                    // numbers.
                    control.num = assistanList.IndexOf(assistantModel) + 1;
                    control.Id = assistantModel.Id;
                    if (string.IsNullOrEmpty(assistantModel.Id))
                    {
                        control.elename = assistantModel.Name;
                    }
                    else
                    {
                        control.elename = "[" + assistantModel.Id + "]" + assistantModel.Name;
                    }
                    control.Dock = DockStyle.Bottom;
                    control.Height = (30);
                    control.Click += new EventHandler(assistanele_Click);
                    panAssistList.Controls.Add(control);
                }
                if (panAssistList.Height > panAssistCon.Height)
                {
                    vScrollBar2.Maximum = panAssistList.Height;
                    vScrollBar2.LargeChange = panAssistCon.Height;
                    vScrollBar2.Scroll += new ScrollEventHandler(vScrollBar2_Scroll);
                    vScrollBar2.Visible = true;
                }
                else
                {
                    vScrollBar2.Visible = false;
                }
                // Highlights the first filtered row without changing the text box, so Enter picks
                // it directly.
                if (panAssistList.Controls.Count > 0)
                {
                    (panAssistList.Controls[0] as AssistantSelect).IsHighLight = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Failures raised as ExceptionInfo are caught here; the dialog stays open and the message
        /// is shown only when IsShow is set and Info is non-empty.
        /// </summary>
        private void btn_use_Click(object sender, EventArgs e)
        {
            try
            {
                if (getAssistantHeightele() == null)
                {
                    throw new ExceptionInfo("请选择营业员。");
                }
                AssistantId = this.getAssistantHeightele().Id;
                // Returns the row's display text, which carries the "[Id]" prefix when the Id is
                // non-empty, not the bare name.
                AssistantName = this.getAssistantHeightele().elename;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (ExceptionInfo ex)
            {
                if (ex.IsShow && !string.IsNullOrEmpty(ex.Info))
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
        }
    }
}
