// Stand-in step for the web server: Debian's xsp4 (mono-xsp4 4.2) was built against the old
// Mono.Security TLS classes that Mono 6.8 no longer ships, so it dies at start with a
// TypeLoadException. This tool writes a copy of xsp4.exe that runs without them: the TLS types in
// field and parameter signatures point at framework types of the same shape, and the two code
// paths that only serve https (--https) are cut. Plain http serving is unchanged. The copy is not
// strong-named, so the application's domain loads it from the site's bin/ rather than the GAC.
// Each request's path mapping is handed to XspPathCase (PathCase/, built into the same bin/) first,
// so that an address finds its file whatever its case, as on IIS.
//   dotnet run --project stubs/xsp4 -- /usr/lib/mono/4.5/xsp4.exe src/bin/xsp4.exe
using System;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

var module = ModuleDefinition.ReadModule(args[0]);
AttachPathCase(module);
if (!module.GetTypeReferences().Any(t => t.Namespace == "Mono.Security.Protocol.Tls"))
{
    module.Write(args[1]);
    return;
}
var corlib = module.AssemblyReferences.First(a => a.Name == "mscorlib");
var system = module.AssemblyReferences.First(a => a.Name == "System");
foreach (var t in module.GetTypeReferences().Where(t => t.Namespace == "Mono.Security.Protocol.Tls"))
{
    switch (t.Name)
    {
        case "SecurityProtocolType": t.Namespace = "System.Net"; t.Scope = system; t.IsValueType = true; break;
        case "PrivateKeySelectionCallback":
        case "CertificateValidationCallback": t.Namespace = "System"; t.Name = "ResolveEventHandler"; t.Scope = corlib; break;
    }
}
var stream = new TypeReference("System.IO", "Stream", module, corlib);
var worker = module.Types.First(t => t.FullName == "Mono.WebServer.XSP.XSPWorker");
foreach (var m in worker.Methods.Where(m => m.HasBody))
{
    bool touched = false;
    foreach (var v in m.Body.Variables.Where(v => v.VariableType.Namespace == "Mono.Security.Protocol.Tls"))
    {
        v.VariableType = stream; touched = true;
    }
    if (!touched) continue;
    var il = m.Body.Instructions;
    if (m.IsConstructor)
    {
        // the secure branch: from the first instruction after "brfalse" to the "br" that ends it
        int from = il.IndexOf(il.First(i => i.OpCode == OpCodes.Brfalse)) + 1;
        int to = from; while (il[to].OpCode != OpCodes.Br) to++;
        for (int i = from; i <= to; i++) { il[i].OpCode = OpCodes.Nop; il[i].Operand = null; }
        il[from].OpCode = OpCodes.Ldnull; il[from + 1].OpCode = OpCodes.Throw;
    }
    else
    {
        // the block that reads the TLS key sizes: from the isinst's stream load to the last size setter
        int at = il.IndexOf(il.First(i => i.OpCode == OpCodes.Isinst && ((TypeReference)i.Operand).Namespace == "Mono.Security.Protocol.Tls"));
        int from = at - 2, to = at; while (!(il[to].Operand is MethodReference r && r.Name == "set_SecretKeySize")) to++;
        for (int i = from; i <= to; i++) { il[i].OpCode = OpCodes.Nop; il[i].Operand = null; }
    }
}
module.Assembly.Name.PublicKey = null;
module.Assembly.Name.HasPublicKey = false;
module.Attributes &= ~ModuleAttributes.StrongNameSigned;
module.Write(args[1]);

// XSPWorkerRequest's constructors end by calling XspPathCase.Attach(this).
static void AttachPathCase(ModuleDefinition module)
{
    var assembly = new AssemblyNameReference("XspPathCase", new Version(0, 0, 0, 0));
    module.AssemblyReferences.Add(assembly);
    var webServer = module.AssemblyReferences.First(a => a.Name == "Mono.WebServer2");
    var pathCase = new TypeReference("Mono.WebServer", "XspPathCase", module, assembly);
    var attach = new MethodReference("Attach", module.TypeSystem.Void, pathCase);
    attach.Parameters.Add(new ParameterDefinition(new TypeReference("Mono.WebServer", "MonoWorkerRequest", module, webServer)));
    var request = module.Types.First(t => t.FullName == "Mono.WebServer.XSPWorkerRequest");
    foreach (var ctor in request.Methods.Where(m => m.IsConstructor && !m.IsStatic && m.HasBody))
    {
        var il = ctor.Body.GetILProcessor();
        foreach (var ret in ctor.Body.Instructions.Where(i => i.OpCode == OpCodes.Ret).ToList())
        {
            // the ret becomes the ldarg.0 (branches to it still land there), then the call and a ret
            ret.OpCode = OpCodes.Ldarg_0;
            var call = il.Create(OpCodes.Call, attach);
            il.InsertAfter(ret, call);
            il.InsertAfter(call, il.Create(OpCodes.Ret));
        }
    }
}
