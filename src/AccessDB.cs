using System.Configuration;

/// <summary>
/// The pages' way to their database: one DBManager on the connection string named in Web.config.
/// </summary>
public class AccessDB {

    public DBManager dbManager = new DBManager(ConfigurationManager.ConnectionStrings["TestCategoryDB"].ConnectionString);
}
