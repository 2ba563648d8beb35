/*
 * Wraps SQL Server access and a few page helpers for the site's code-behind. sys_view fills a
 * DataSet through its own connection. sys_add, sys_edit and sys_sql build an SqlCommand and pass
 * it to run, which executes it on the shared con field; column names go through QuoteName and
 * values become @p parameters. jump and jump_only turn a message into an alert script, escaping
 * text with JsString, and md5 turns a string into a hex hash.
 */
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace ClassLibrary
{


public class Class1
 {
    /// <summary>
    /// Shared by every run call on this instance; run opens it on entry and closes it in finally,
    /// so it is closed again between calls.
    /// </summary>
    System.Data.SqlClient.SqlConnection con = new SqlConnection(ConfigurationSettings.AppSettings["conn"]);

   public System.Data.DataSet sys_view(string sql,string table)//视图查询
    { 
    // A local connection hides the field here, so queries never share the one run uses; Fill opens
    // and closes it itself.
    System.Data.SqlClient.SqlConnection con = new SqlConnection(ConfigurationSettings.AppSettings["conn"]);
    SqlCommand cmd = new SqlCommand(sql,con);
    SqlDataAdapter sda = new SqlDataAdapter(cmd);
    System.Data.DataSet ds = new  DataSet();
    sda.Fill(ds, table);
    return ds;
   }
    /// <summary>
    /// Expects an [n,2] array of column name and value pairs, so sql.Length/2 is n. For 12 rows
    /// Length is 24, the loop covers rows 0 to 10, and row 11 is added after it so the lists end
    /// without a comma.
    /// </summary>
    public int sys_add(string[,] sql,string table)//插入数据
    {
        string field = "";
        string value = "";
        SqlCommand cmd = new SqlCommand();
         for(int i=0;i<sql.Length/2-1;i++)
         {
             field += QuoteName(sql[i, 0]) + ",";
             value += "@p" + i + ",";
             cmd.Parameters.AddWithValue("@p" + i, sql[i, 1] ?? "");
         }
         // An empty array gives last = -1, and the index below throws; null values are stored as
         // empty strings.
         int last = sql.Length / 2 - 1;
         cmd.Parameters.AddWithValue("@p" + last, sql[last, 1] ?? "");
         // table goes in as passed, and only column names are bracketed: pairs (pcid,0),(cname,a)
         // give insert into category([pcid],[cname])values(@p0,@p1).
         string str = "insert into " + table + "(" + field + QuoteName(sql[last, 0]) + ")" + "values(" + value + "@p" + last + ")";
         cmd.CommandText = str;
         return run(cmd);
    }
     public int sys_edit(string[,] sql, string table,string assign)//修改数据
    {
        string value = "";
        SqlCommand cmd = new SqlCommand();
         for(int i=0;i<sql.Length/2-1;i++)
         {
            value += QuoteName(sql[i, 0]) + "=@p" + i + ",";
            cmd.Parameters.AddWithValue("@p" + i, sql[i, 1] ?? "");
         }
         int last = sql.Length / 2 - 1;
         cmd.Parameters.AddWithValue("@p" + last, sql[last, 1] ?? "");
         string value1 = value  + QuoteName(sql[last, 0]) + "=@p" + last;
         // assign is appended unchanged as the where clause, so a caller passing [cid]=3 limits
         // the update to that row.
         string str = "update " + table + " set " + value1 + " where " +assign ;
         cmd.CommandText = str;
         return run(cmd);
    }
     private static string QuoteName(string name)
     {
         // Bracket-quotes a column name and doubles any ], so a]b becomes [a]]b]; null gives [].
         return "[" + (name ?? "").Replace("]", "]]") + "]";
     }

     private static string JsString(string s)
     {
         if (s == null) return "";
         StringBuilder sb = new StringBuilder();
         foreach (char c in s)
         {
             switch (c)
             {
                 case '\\': sb.Append("\\\\"); break;
                 case '\'': sb.Append("\\'"); break;
                 case '"': sb.Append("\\\""); break;
                 case '\n': sb.Append("\\n"); break;
                 case '\r': sb.Append("\\r"); break;
                 case '<': sb.Append("\\u003c"); break;
                 case '>': sb.Append("\\u003e"); break;
                 case '&': sb.Append("\\u0026"); break;
                 default: sb.Append(c); break;
             }
         }
         return sb.ToString();
     }

     public int sys_sql(string sql,string table)
     {
         SqlCommand cmd=new SqlCommand(sql,con);
         return run(cmd);
     }

     //执行语句，出错时也关闭连接：
     private int run(SqlCommand cmd)
     {
         // Binds the shared connection here, so commands built without one, as in sys_add and
         // sys_edit, still run.
         cmd.Connection = con;
         con.Open();
         try
         {
             // Returns the affected row count; finally still closes con when this throws, so the
             // next call can open it again.
             return cmd.ExecuteNonQuery();
         }
         finally
         {
             con.Close();
         }
     }
     
     //弹窗且跳转页面方法：
     public string jump(int z, string str, string url)
     {
         // Any positive count counts as success: jump(1, "删除", url) alerts 删除成功！ and then loads
         // url, while 0 or a negative count alerts 删除失败！.
         if (z > 0)
             return "<script>alert('" + JsString(str) + "成功！');window.location.href='" + JsString(url) + "';</script>";
         else
             return "<script>alert('" + JsString(str) + "失败！');window.location.href='" + JsString(url) + "';</script>";
     }

     //只弹窗不跳转页面方法：
     public string jump_only(string str) 
     {
         return "<script>alert('" + JsString(str) + "');</script>"; 
     }

     //对传入字符串进行md5加密：
     public string md5(string str)
     {//对要输入的内容进行md5加密
         string pwd = "";
         System.Security.Cryptography.MD5 m = System.Security.Cryptography.MD5.Create();
         // Hashes the Encoding.Default bytes of str.
         byte[] s = m.ComputeHash(System.Text.Encoding.Default.GetBytes(str));
         for (int i = 0; i < s.Length; i++)
         {
             // Each byte is written as lowercase hex without padding, so 0x0a adds "a" and 0xff
             // adds "ff"; the result can be shorter than 32 characters.
             pwd = pwd + s[i].ToString("x");
         }
         return pwd;
     }
}
}
