/*
 * Body of a select request, serialised by data contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BravoVo.App_Code
{
    [DataContract]
    public class YouYouSelectResq
    {
        [DataMember]
        public Int64 sku_code { get; set; }
        [DataMember]
        public string image_md5 { get; set; }

        /// <summary>
        /// Serialised under the name operator, which is a C# keyword and so cannot be used as the
        /// property name.
        /// </summary>
        [DataMember(Name = "operator")]
        public string operatorName { get; set; }

        [DataMember]
        public int choose_result_type { get; set; }

        [DataMember]
        public List<string> image_md5s { get; set; }

        [DataMember]
        public int weight { get; set; }
    }
}
