/*
 * Seeds nine SysSetting rows, with Ids starting Base_Item_ or ItemInfoConsent_ or equal to
 * EnableCloudBarcode. Each Id is checked with count(*) and inserted only when absent, so values
 * already stored are kept and later runs add nothing. Every row is inserted with ModifiableFlag
 * '1', and all but Base_Item_Id_Prefix start at Value '0'. The base class's UpgradePos is called
 * after all nine checks.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018071601 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //更新继承的库脚本
            string sql = "select count(*) from syssetting where Id='Base_Item_AutoId' ";
            
            // count(*) without grouping always yields one row, so the scalar is a number, 0 when
            // the Id is missing, and Convert.ToInt32 turns it into an int.
            int count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                // Id is the key checked above, so the Id in this literal must match the one in the
                // count query, or the row would be inserted on every run.
                string strSyssettingId1 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('Base_Item_AutoId', '自动产生商品编码', '0', '1', '0:不自动生成 1:自动生成')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId1);
            }

            sql = "select count(*) from syssetting where Id='Base_Item_AutId_Type' ";

            count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                // The Ids Base_Item_AutId_Type and Base_Item_AutId_Len are spelled AutId, unlike
                // Base_Item_AutoId; any code reading these settings must use the same spelling.
                string strSyssettingId2 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('Base_Item_AutId_Type', '商品编码自动生成规则-前缀类别', '0', '1', '0:类别编码 1:供应商编码')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId2);
            }

            sql = "select count(*) from syssetting where Id='Base_Item_AutId_Len' ";

            count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                string strSyssettingId3 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('Base_Item_AutId_Len', '商品编码自动生成规则-前缀长度', '0', '1', '')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId3);
            }

            // Base_Item_AutoId_Length is a separate row from Base_Item_AutId_Len, so both exist
            // after this step.
            sql = "select count(*) from syssetting where Id='Base_Item_AutoId_Length' ";

            count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                string strSyssettingId4 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('Base_Item_AutoId_Length', '商品编码自动生成规则-流水号位数', '0', '1', '')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId4);
            }

            sql = "select count(*) from syssetting where Id='Base_Item_Id_Prefix' ";

            count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                string strSyssettingId5 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('Base_Item_Id_Prefix', '商品编码默认前缀', '', '1', '')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId5);
            }

            sql = "select count(*) from syssetting where Id='Base_Item_Barcode' ";

            count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                // The Description documents '0' against any non-zero value, and the row starts at
                // '0'.
                string strSyssettingId6 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('Base_Item_Barcode', '商品国际条码不允许重复', '0', '1', '0表示不重复，非0表示重复')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId6);
            }

            sql = "select count(*) from syssetting where Id='ItemInfoConsent_Supplier' ";

            count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                // Both ItemInfoConsent_ rows start at '0', one of the two values their Description
                // lists.
                string strSyssettingId7 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('ItemInfoConsent_Supplier', '商品档案新增时是否带出默认供应商', '0', '1', '0：否，1：是')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId7);
            }

            sql = "select count(*) from syssetting where Id='ItemInfoConsent_Brand' ";

            count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                string strSyssettingId8 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('ItemInfoConsent_Brand', '商品档案新增时是否带出默认品牌', '0', '1', '0：否，1：是')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId8);
            }

            sql = "select count(*) from syssetting where Id='EnableCloudBarcode' ";

            count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            if (count == 0)
            {
                string strSyssettingId9 = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('EnableCloudBarcode', '商品档案启用云条码检索', '0', '1', '0:否、1:是')";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId9);
            }
            
            // Runs after all nine checks whether or not any row was inserted.
            base.UpgradePos(version);
        }
    }
}
