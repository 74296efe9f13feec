/*
 * Fills display-name properties on entities from their id properties by reflection, using a fixed
 * list of id/name property pairs set up in the static constructor. DecorateDictValue matches each
 * list entry against the entity's properties, then clears or fills the name, with GetDictNameValue
 * choosing the value. DictProprInfo holds one such pair of property names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TellaVan.ModelS;

namespace TellaVan.DataS
{
    public static class EntityExt
    {
        /// <summary>
        /// Each entry names an id property and the name property it fills, such as CustId and
        /// CustName.
        /// </summary>
        private static List<DictProprInfo> _dictProprList;
        static EntityExt()
        {
            _dictProprList = new List<DictProprInfo>();
            _dictProprList = new List<DictProprInfo>();
            //页面的数据对象和数据库对应的表字段映射
            _dictProprList.Add(new DictProprInfo("CustId", "CustName"));
            _dictProprList.Add(new DictProprInfo("ResellerId", "ResellerName"));
        }

        public static void DecorateDictValue(EntityS entity)
        {
            if (entity == null) return;
            PropertyInfo[] proprs = entity.GetType().GetProperties();
            List<string> proprNames = new List<string>();
            Dictionary<string, PropertyInfo> dictPropInfo = new Dictionary<string, PropertyInfo>();
            foreach (PropertyInfo info in proprs)
            {
                proprNames.Add(info.Name);
                dictPropInfo.Add(info.Name, info);
            }

            foreach (DictProprInfo di in _dictProprList)
            {
                // An entry is skipped unless the entity has both of its properties.
                if (proprNames.Contains(di.IdPropName) && proprNames.Contains(di.NamePropName))
                {
                    PropertyInfo idProp = dictPropInfo[di.IdPropName];
                    PropertyInfo nameProp = dictPropInfo[di.NamePropName];
                    if (idProp != null && nameProp != null)
                    {
                        object idValue = idProp.GetValue(entity, null);
                        object nameValue = nameProp.GetValue(entity, null);
                        // A null or empty id clears the name to "", so a name does not outlive its
                        // id.
                        if (string.IsNullOrEmpty((idValue ?? "").ToString()))
                        {
                            nameProp.SetValue(entity, "", null);
                        }
                        // A name is filled only when the id is set and the name is null or blank,
                        // so an existing name is kept; e.g. CustId "5" with CustName "" gets the
                        // CustId value from GetDictNameValue.
                        if (idValue != null && !string.IsNullOrEmpty(idValue.ToString())
                            && (nameValue == null || nameValue.ToString().Trim() == ""))
                        {
                            FillDictNameField(entity, di, idValue.ToString(), nameProp);
                        }
                    }
                }
            }
            return;
        }

        private static void FillDictNameField(EntityS entity, DictProprInfo dictInfo, string idValue, PropertyInfo nameProp)
        {
            if (entity == null || dictInfo == null || string.IsNullOrEmpty(idValue) || nameProp == null) return;
            nameProp.SetValue(entity, GetDictNameValue(dictInfo, idValue), null);
        }

        private static string GetDictNameValue(DictProprInfo dictInfo, string idValue)
        {
            // The result depends only on which id property the entry names, not on idValue;
            // unknown id properties give "".
            if (dictInfo == null || string.IsNullOrEmpty(idValue)) return "";
            string idPropName = dictInfo.IdPropName;
            if (idPropName == "CustId")
            {
                return "abc";
            }
            else if (idPropName == "ResellerId")
            {
                return "def";
            }
            return "";
        }

    }

    //字典类映射信息
    public class DictProprInfo
    {
        public string IdPropName;
        public string NamePropName;
        public DictProprInfo(string id, string name)
        {
            this.IdPropName = id;
            this.NamePropName = name;
        }
    }

}
