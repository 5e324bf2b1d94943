using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// An MVC screen as the user reaches it: signed in, its entry in the main page's menu, its
    /// Index view, then its data actions posted with the fields the screen's script sends.
    /// </summary>
    public class MvcJob
    {
        public readonly WebSession Web = new WebSession();
        private readonly string controller;

        /// <summary>Signs in, finds "~/{controllerPath}/Index" in the menu and opens it.</summary>
        public MvcJob(string controllerPath)
        {
            controller = controllerPath;
            string main = Web.LogIn("DEMO", "admin", "123456");
            Assert.Contains("/" + controllerPath + "/Index", main);
            string view = Web.Get(controllerPath + "/Index");
            Assert.Contains("<form", view);
        }

        /// <summary>Posts to an action of the controller: pairs of field name and value.</summary>
        public string Call(string action, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return Web.Post(controller + "/" + action, form);
        }
    }
}
