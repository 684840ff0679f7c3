// Stand-in for Mono's AccessDataSource, whose view runs on System.Data's unimplemented OleDb.
// Web.config maps <asp:AccessDataSource> to this class (pages/tagMapping): it keeps the DataFile and
// connection string of its base, and runs the plain SqlDataSourceView on the OLE DB stand-in (OleDb.cs).
using System.Data.Common;
using System.Web.UI.WebControls;

public class OleDbAccessDataSource : AccessDataSource
{
    protected override SqlDataSourceView CreateDataSourceView(string viewName)
    {
        return new SqlDataSourceView(this, viewName, Context);
    }

    protected override DbProviderFactory GetDbProviderFactory()
    {
        return OleDbFactory.Instance;
    }
}
