using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.CSharp;
using PriroVex;
namespace BravoVo.WxPrint
{
    public class LodopPrint
    {
        /// <summary>
        /// Compiles code in memory as the body of C.T() and runs it. Returns null on compile
        /// errors, each of which is shown to the user, and also after a successful run because T is
        /// void.
        /// </summary>
        public static object Execute(string code,string SheetId)
        {
            Microsoft.CSharp.CSharpCodeProvider p = new Microsoft.CSharp.CSharpCodeProvider();
            ICodeCompiler objICodeCompiler = p.CreateCompiler();
            CompilerParameters pl = new CompilerParameters();
            // The compiled code can use only the Lodop interop types and the default references.
            pl.ReferencedAssemblies.Add(AppDomain.CurrentDomain.BaseDirectory + "Interop.Lodop.dll");
            pl.GenerateExecutable = false;
            pl.GenerateInMemory = true;
            string realCode = BuildCode(code);

            // The full wrapped source is logged under SheetId before compiling, so failing
            // templates can be inspected.
            LogRecorder.AddInvoicePrintLog(SheetId, realCode);


            CompilerResults cr = p.CompileAssemblyFromSource(pl, realCode);
            if (cr.Errors.HasErrors)
            {
                foreach (CompilerError error in cr.Errors)
                {
                    MessageHelper.ShowError("错误行号：" + error.Line.ToString() + ",错误描述：" + error.ErrorText);
                }
                return null;
            }
            else
            {
                System.Reflection.Assembly executeAssembly = cr.CompiledAssembly;
                if (executeAssembly != null)
                {
                    // These names must match the namespace, class and method written by BuildCode.
                    object executeObj = executeAssembly.CreateInstance("BravoVo.WxPrint.C");
                    return executeObj.GetType().GetMethod("T").Invoke(executeObj, null);
                }
                else return null;
            }
        }
        /// <summary>
        /// 构建临时方法
        /// </summary>
        /// <returns></returns>
        public static string BuildCode(string code)
        {
            StringBuilder fileContent = new StringBuilder();
            fileContent.Append("using System;");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("using System.Collections.Generic;");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("namespace BravoVo.WxPrint");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("{");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("   public class C");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("   {");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("       public void T()");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("       {");
            fileContent.Append(Environment.NewLine);
            //调用自定义代码
            fileContent.Append(code);
            //end
            fileContent.Append(Environment.NewLine);
            fileContent.Append("       }");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("    }");
            fileContent.Append(Environment.NewLine);
            fileContent.Append("}");
            fileContent.Append(Environment.NewLine);
            return fileContent.ToString();
        }
    }
}
