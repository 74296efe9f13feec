/*
 * Lets the user pick which functions show as shortcut buttons, in one row of three or two rows of
 * seven, and stores them in _SysSetting.RetailStyle.FunList as "id,name" strings. On load the
 * stored list sets the row mode, with more than three entries meaning two rows, and fills the
 * buttons by position. Clicking a button opens FunsSelect and puts the chosen function on that
 * button. Saving, by F5 or the save button, writes the buttons back into the list by index and
 * persists it with SavetoXml.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.RetailPos.RetailPosForm;
using BravoVo.UserControls.Btn;
using Quanerel.Core;

namespace BravoVo.FuctionForm
{
    public partial class FunsHotSetting : Pageborder
    {
      public RetailPageServer RetailPageServers = null;
      protected override CreateParams CreateParams
      {
          get
          {
              CreateParams result = base.CreateParams;
              // Extended styles are ORed onto the base parameters, and the second flag is added
              // only when IsXpOr2003 is exactly the string "true".
              result.ExStyle |= 33554432;
              if (_SysSetting.IsXpOr2003 == "true")
                  result.ExStyle |= 524288;
              return result;
          }
      }
      public bool IsNoWeight = false;

      public FunsHotSetting(bool isNoWeight = false, RetailPageServer retailPageServers=null)
      {
          InitializeComponent();
          IsNoWeight = isNoWeight;
          RetailPageServers = retailPageServers;
      }

      private void enterCon1_Click(object sender, EventArgs e)
      {
          Close();
      }


      private void CloseForm()
      {
          DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.Close();
      }

      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
          int WM_KEYDOWN = 0x100;
          int WM_SYSKEYDOWN = 0x104;

          // Only key-down messages act: Escape cancels and closes the form, and F5 saves without
          // closing or showing a message.
          if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
          {
              switch (keyData)
              {
                  case Keys.Escape:
                      CloseForm();
                      break;
                  case Keys.F5:
                      SaveItem();
                      break;
              }
          }

          // The base call runs for every key, so handled keys are still passed on rather than
          // reported as consumed.
          return base.ProcessCmdKey(ref msg, keyData);
      }


      private void ChangeRows()
      {
          // Skip(4) drops the first four flow-panel children (hotKeyButton0 to hotKeyButton2 and
          // hotKey7), so only hotKeyButton3 to hotKeyButton6, the second row, are shown or hidden.
          var btns = this.PanConInfo.Controls.Cast<Control>().Skip(4).Where(a => a.Name.Contains("hotKeyButton")).ToList();
          if (this.radioButton1.Checked)
          {
              foreach (var b in btns)
              {
                  b.Visible = false;
              }
          }
          else
          {
              foreach (var b in btns)
              {
                  b.Visible = true;
              }
          }
      }


      private void FunsSelect_Load(object sender, EventArgs e)
      {
          // The name filter leaves out hotKey7, so this list holds the seven hotKeyButton controls
          // in the order they were added.
          List<Control> btns = this.PanConInfo.Controls.Cast<Control>().Where(a => a.Name.Contains("hotKeyButton")).ToList();
          if (_SysSetting.RetailStyle.FunList != null)
          {
              if (_SysSetting.RetailStyle.FunList.Count > 3)
              {
                  radioButton2.Checked = true;
              }
              else
              {
                  radioButton1.Checked = true;
              }
              // Setting Checked above already fires CheckedChanged, so this call is only certain
              // to matter when the radio button was already in that state.
              ChangeRows();

              foreach (var item in _SysSetting.RetailStyle.FunList)
              {
                  // An entry's position picks its button, so the fifth entry fills hotKeyButton4.
                  // The entry is split at commas into the id and then the name.
                  var btn = btns[_SysSetting.RetailStyle.FunList.IndexOf(item)] as HotKeyButton;
                  var its = item.Split(',');
                  btn.labId = its[0];
                  btn.labStr = its[1];
              }

          }
      }

      private void FunClick(object sender, EventArgs e)
      {
          FunsSelect fs = new FunsSelect(null, IsNoWeight, true);
          DialogResult res = fs.ShowDialog();
          if (res == System.Windows.Forms.DialogResult.OK)
          {
              List<HotKeyButton> btns = this.PanConInfo.Controls.Cast<HotKeyButton>().Where(a => a.Name.Contains("hotKeyButton")).ToList();
              // Every named button is checked, hidden or not and including the clicked one, so a
              // function already on any button is refused.
              if (btns.Any(a => a.labId == fs.strId))
              {
                  MessageHelper.ShowInfo("此功能已存在于常用功能中");
                  return;
              }
              HotKeyButton click = (HotKeyButton)sender;
              click.labId = fs.strId;
              click.labStr = fs.strName;

          }

      }


      private void radioButton2_CheckedChanged(object sender, EventArgs e)
      {
          ChangeRows();
      }

      private void radioButton1_CheckedChanged(object sender, EventArgs e)
      {
          ChangeRows();
      }


      private void SaveItem()
      {
          List<Control> btns = this.PanConInfo.Controls.Cast<Control>().Where(a => a.Name.Contains("hotKeyButton")).ToList();
          // With no stored list, it is seeded from the first three buttons.
          if (_SysSetting.RetailStyle.FunList == null)
          {
              _SysSetting.RetailStyle.FunList = btns.Take(3).Cast<HotKeyButton>().Select(b => b.labId + "," + b.labStr).ToList();
          }
          if (radioButton1.Checked)
          {
              // In one-row mode only the first three buttons are written back, and the list is cut
              // to three entries.
              btns = btns.Take(3).ToList();
              _SysSetting.RetailStyle.FunList = _SysSetting.RetailStyle.FunList.Take(3).ToList();
          }
          else
          {
              // With three stored entries, buttons 3 to 6 are appended, giving seven slots for the
              // loop below.
              if (_SysSetting.RetailStyle.FunList.Count <= 3)
              {
                  for (int i = 3; i < btns.Count; i++)
                  {
                      HotKeyButton btn2 = btns[i] as HotKeyButton;
                      _SysSetting.RetailStyle.FunList.Add(btn2.labId + "," + btn2.labStr);
                  }
              }
          }
          for (int i = 0; i < btns.Count(); i++)
          {
              HotKeyButton btn = btns[i] as HotKeyButton;
              // Slot i is overwritten with button i's current "id,name", so the list order follows
              // the button order.
              _SysSetting.RetailStyle.FunList[i] = btn.labId + "," + btn.labStr;
          }

          _SysSetting.SavetoXml(_SysSetting.RetailStyle);
      }

      private void btn_ok_Click(object sender, EventArgs e)
      {
          SaveItem();
          MessageHelper.ShowInfo("保存成功");
          // The caller's function panel is refreshed only when a page server was passed to the
          // constructor.
          if (!BaseUtil.IsEmpty(RetailPageServers))
          {
              RetailPageServers.retailFunSelect1.ReFreshFun();
          }
          // CloseForm sets the result to Cancel even after a successful save.
          CloseForm();

      }

    }

}
