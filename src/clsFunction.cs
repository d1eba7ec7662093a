/*
 * Writes one audit row per call into tbAuditData through a new DBManager from AccessDB. Each
 * argument is bound as a named input parameter, and the connection is released afterwards.
 */
using System.Data;

/// <summary>
/// Shared functions of the program's pages: here the audit row that each change writes.
/// </summary>
public class clsFunction {

    /// <summary>
    /// Both enums number from zero, so ADD is 0, UPDATE is 1 and DELETE is 2; the tests look audit
    /// rows up by these numbers.
    /// </summary>
    public enum eActionCategory { ADD_TESTCATEGORY, UPDATE_TESTCATEGORY, DELETE_TESTCATEGORY }

    public enum eActionComment { TESTCATEGORY_ADD, TESTCATEGORY_UPDATE, TESTCATEGORY_DELETE }

    public void Insert_AuditData(int userId, string auditDateTime, int actionCategory, int recordId, string operation, int actionComment, string status) {
        AccessDB dbobj = new AccessDB();
        try {
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(7);
            dbobj.dbManager.AddParameters(0, "@UserId", userId, "Input", 0);
            dbobj.dbManager.AddParameters(1, "@AuditDateTime", auditDateTime, "Input", 0);
            dbobj.dbManager.AddParameters(2, "@ActionCategory", actionCategory, "Input", 0);
            dbobj.dbManager.AddParameters(3, "@RecordId", recordId, "Input", 0);
            dbobj.dbManager.AddParameters(4, "@Operation", operation, "Input", 0);
            dbobj.dbManager.AddParameters(5, "@ActionComment", actionComment, "Input", 0);
            dbobj.dbManager.AddParameters(6, "@Status", status, "Input", 0);
            dbobj.dbManager.ExecuteNonQuery(CommandType.Text, "INSERT INTO tbAuditData (UserId, AuditDateTime, ActionCategory, RecordId, Operation, ActionComment, Status) " +
                "VALUES (@UserId, @AuditDateTime, @ActionCategory, @RecordId, @Operation, @ActionComment, @Status)");
        }
        finally {
            // Runs whether or not the insert throws, so the connection is released and any
            // exception still reaches the caller.
            dbobj.dbManager.Dispose();
        }
    }
}
