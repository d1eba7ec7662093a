// Stand-in for the AjaxControlToolkit's ModalPopupExtender, which no registry here serves: a plain
// control whose startup script keeps its popup hidden, shows it on a click of the target (with no
// postback) or at once after Show(), and hides it on a click of the cancel control.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        private bool showNow;

        public string TargetControlID { get; set; }

        public string PopupControlID { get; set; }

        public string CancelControlID { get; set; }

        public void Show()
        {
            showNow = true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string script = string.Format(
                "(function(){{var p=document.getElementById('{0}'),t=document.getElementById('{1}'),c=document.getElementById('{2}');" +
                "function show(v){{p.style.display=v?'block':'none';return false;}}" +
                "show({3});if(t)t.onclick=function(){{return show(true);}};if(c)c.onclick=function(){{return show(false);}};}})();",
                ClientIdOf(PopupControlID), ClientIdOf(TargetControlID), ClientIdOf(CancelControlID), showNow ? "true" : "false");
            // Registered on the control itself, so an async postback of its UpdatePanel runs it again.
            ScriptManager.RegisterStartupScript(this, GetType(), ClientID, script, true);
        }

        private string ClientIdOf(string id)
        {
            Control control = string.IsNullOrEmpty(id) ? null : NamingContainer.FindControl(id);
            return control == null ? "" : control.ClientID;
        }
    }
}
