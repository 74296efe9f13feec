/*
 * Loads the assistant list for one branch by passing the branch id straight to a new AssistantDao
 * on each call.
 */
using System.Collections.Generic;
using JalnoVo;

namespace DorraVik
{
    public class AssistantBLL
    {

        public List<Assistant> LoadAll(string BranchId)
        {
            return new MiraRen.AssistantDao().LoadAll(BranchId);
        }

    }


}
