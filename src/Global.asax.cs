namespace ASP {

    /// <summary>
    /// The site's application class, made the running application by Global.asax.
    /// </summary>
    public class global_asax : System.Web.HttpApplication {
    }
}
