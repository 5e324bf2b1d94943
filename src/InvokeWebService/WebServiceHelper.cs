/*
 * Fetches the service description from url plus "?WSDL" and turns it into CodeDOM proxy code in
 * the InvokeWebService.DynamicProxy namespace. It then compiles that code in memory with the C#
 * provider and calls one method on a new instance of the generated class. The short overload
 * passes a null class name, so the class name is taken from the URL. Every call downloads and
 * compiles again, and nothing is cached between calls.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Net;
using System.Reflection;
using System.Web.Services.Description;
using Microsoft.CSharp;

namespace InvokeWebService
{
    /// <summary>
    /// 动态调用WebService：按地址取得WSDL，生成并编译代理类，再调用指定的方法
    /// </summary>
    public class WebServiceHelper
    {
        /// <summary>
        /// Passes null as the class name, so the class is named after the last URL segment.
        /// </summary>
        public static object InvokeWebService(string url, string methodname, object[] args)
        {
            return InvokeWebService(url, null, methodname, args);
        }

        public static object InvokeWebService(string url, string classname, string methodname, object[] args)
        {
            const string @namespace = "InvokeWebService.DynamicProxy";
            // A null or empty class name falls back to the URL, e.g. ".../ws/Service1.asmx" gives
            // "Service1".
            if (string.IsNullOrEmpty(classname))
            {
                classname = GetWsClassName(url);
            }

            // The client and the WSDL stream stay open until the invoked method has returned.
            using (WebClient wc = new WebClient())
            using (Stream stream = wc.OpenRead(url + "?WSDL"))
            {
                ServiceDescription sd = ServiceDescription.Read(stream);
                ServiceDescriptionImporter sdi = new ServiceDescriptionImporter();
                sdi.AddServiceDescription(sd, "", "");
                CodeNamespace cn = new CodeNamespace(@namespace);
                CodeCompileUnit ccu = new CodeCompileUnit();
                ccu.Namespaces.Add(cn);
                // Import writes the proxy types into cn, which is already inside ccu, so the
                // compiled unit contains them.
                sdi.Import(cn, ccu);

                CompilerParameters cplist = new CompilerParameters();
                cplist.GenerateExecutable = false;
                cplist.GenerateInMemory = true;
                // The generated proxy is compiled against these four framework assemblies only.
                cplist.ReferencedAssemblies.Add("System.dll");
                cplist.ReferencedAssemblies.Add("System.Xml.dll");
                cplist.ReferencedAssemblies.Add("System.Web.Services.dll");
                cplist.ReferencedAssemblies.Add("System.Data.dll");

                CompilerResults cr = new CSharpCodeProvider().CompileAssemblyFromDom(cplist, ccu);
                // All compiler errors are joined, one per line, into the message of a plain
                // Exception.
                if (cr.Errors.HasErrors)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (CompilerError ce in cr.Errors)
                    {
                        sb.Append(ce.ToString());
                        sb.Append(Environment.NewLine);
                    }
                    throw new Exception(sb.ToString());
                }

                // throwOnError is true and ignoreCase is true, so "service1" finds "Service1" and
                // a missing type throws here.
                Type t = cr.CompiledAssembly.GetType(@namespace + "." + classname, true, true);
                object obj = Activator.CreateInstance(t);
                // GetMethod by name alone returns null when no public method has that name and
                // throws AmbiguousMatchException for overloads.
                MethodInfo mi = t.GetMethod(methodname);
                return mi.Invoke(obj, args);
            }
        }

        private static string GetWsClassName(string wsUrl)
        {
            string[] parts = wsUrl.Split('/');
            string[] pps = parts[parts.Length - 1].Split('.');
            return pps[0];
        }
    }
}
