// Stand-in for the AjaxControlToolkit's RoundedCornersExtender, which no registry here serves: it
// rounds its target's corners with a border-radius style.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class RoundedCornersExtender : Control
    {
        public string TargetControlID { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            WebControl target = NamingContainer.FindControl(TargetControlID) as WebControl;
            if (target != null)
            {
                target.Style["border-radius"] = "8px";
            }
        }
    }
}
