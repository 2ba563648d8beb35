/*
 * Writes the category tree as HTML table rows straight into the response. fl writes each top-level
 * category (pcid 0, sorted by px then cid) and, right after its row, calls zfl on it. zfl does the
 * same for the children of a given cid and calls itself for each child, so rows come out parent
 * first, followed by its whole subtree. Depth shows only through the indent prefix passed down
 * each level.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_cate_list : System.Web.UI.UserControl
{
    ClassLibrary.Class1 cl = new ClassLibrary.Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    //编写写数据库的方法  数据列表
    public void fl()
    {
        //获取一级分类
        DataSet ds = cl.sys_view("select * from category where pcid=0 order by px asc,cid asc", "category");
        // lj, t and o hold the three coloured flag markers, ad and add the two add links, and ek
        // and del the settings and delete links; all of them are rebuilt for every row.
        string lj, t, o, ad, add, ek, del;
        //遍历数据
        foreach (DataRow drv in ds.Tables[0].Rows)
        {
            //是否允许外链
            if (drv["linkture"].ToString() == "1")
            {
                // A column value of exactly "1" shows a marker in colour; any other value,
                // including an empty column, shows it in grey.
                lj = "<font color='red'>外</font>";
            }
            else
            {
                lj = "<font color='#cccccc'>外</font>";
            }
            //是否是单网页
            if (drv["types"].ToString() == "1")
            {
                t = "<font color='blue'>单</font>";
            }
            else
            {
                t = "<font color='#cccccc'>单</font>";
            }
            //是否显示
            if (drv["ons"].ToString() == "1")
            {
                o = "<font color='#009900'>显</font>";
            }
            else
            {
                o = "<font color='#cccccc'>显</font>";
            }
            //如果单网页或外链就不能添加子集
            if (drv["types"].ToString() == "1" || drv["linkture"].ToString() == "1")
            {
                // Rows flagged as single page or external link get grey text instead of links, so
                // no sub-category or content can be added to them from this list.
                ad = "<font color='#cccccc'>添加子类</font>";
                add = "<font color='#cccccc'>添加内容</font>";
            }
            else
            {
                //否则就能添加
                ad = "<a href='right.aspx?active=cate_add&cid=" + drv["cid"].ToString() + "'>添加子类</a>";
                add = "<a href='right.aspx?active=cont_add&cid=" + drv["cid"].ToString() + "'>添加内容</a>";
            }
            ek = "<a href='right.aspx?active=cate_edit&cid=" + drv["cid"].ToString() + "'>设置</a>";
            del = "<a href='right.aspx?active=cate_del&cid=" + drv["cid"].ToString() + "'>删除</a>";
            // Top-level rows get the shaded background and a bold name; the child rows written by
            // zfl use neither.
            Response.Write("<tr bgcolor='#F1F4F7' height='30'><td width='5%'>" + drv["cid"].ToString() + "</td><td width='52%'><b>" +
                drv["cname"].ToString() + "</b>&nbsp;&nbsp;&nbsp;&nbsp;" + lj + "&nbsp;" + t + "&nbsp;" + o +
                "</td><td width='30%'><a href='right.aspx?active=cont_list&cid=" + drv["cid"].ToString() + "'>查看内容</a> | " + ad + " | " + add +
                " | " + ek + " | " + del + "</td><td width='8%'>" + drv["px"].ToString() + "</td><td align='center' width='5'><input name='Cate' type='checkbox' id='22' /></td></tr>");
            //调用子分类 递归算法
            zfl(Convert.ToInt32(drv["cid"].ToString()), "&nbsp;&nbsp;|—");

        }
    }
    //写数据库 子分类
    public void zfl(int cid, string str)
    {

        //获取二级分类
        string sql = "select * from category where pcid=" + cid;
        // Children are looked up by pcid with no ORDER BY, so they come out in whatever order the
        // query returns. The pcid links must form a tree: recursion stops at a category with no
        // children, but a category that is its own ancestor would recurse without end.
        DataSet ds = cl.sys_view(sql, "category");
        string lj, t, o, ad, add, ek, del;
        //遍历数据
        foreach (DataRow drv in ds.Tables[0].Rows)
        {
            //是否允许外链
            if (drv["linkture"].ToString() == "1")
            {
                lj = "<font color='red'>外</font>";
            }
            else
            {
                lj = "<font color='#cccccc'>外</font>";
            }
            //是否是单网页
            if (drv["types"].ToString() == "1")
            {
                t = "<font color='blue'>单</font>";
            }
            else
            {
                t = "<font color='#cccccc'>单</font>";
            }
            //是否显示
            if (drv["ons"].ToString() == "1")
            {
                o = "<font color='#009900'>显</font>";
            }
            else
            {
                o = "<font color='#cccccc'>显</font>";
            }
            //如果单网页或外链就不能添加子集
            if (drv["types"].ToString() == "1" || drv["linkture"].ToString() == "1")
            {
                ad = "<font color='#cccccc'>添加子类</font>";
                add = "<font color='#cccccc'>添加内容</font>";
            }
            else
            {
                //否则就能添加
                ad = "<a href='right.aspx?active=cate_add&cid=" + drv["cid"].ToString() + "'>添加子类</a>";
                add = "<a href='right.aspx?active=cont_add&cid=" + drv["cid"].ToString() + "'>添加内容</a>";
            }
            ek = "<a href='right.aspx?active=cate_edit&cid=" + drv["cid"].ToString() + "'>设置</a>";
            del = "<a href='right.aspx?active=cate_del&cid=" + drv["cid"].ToString() + "'>删除</a>";
            // str is the indent before the name. The first child level gets "&nbsp;&nbsp;|—", and
            // each deeper call prefixes four more &nbsp;, so a grandchild gets six &nbsp; before
            // the marker, plus the one this cell always adds.
            Response.Write("<tr><td width='5%'>" + drv["cid"].ToString() + "</td><td width='52%'>&nbsp;" + str + drv["cname"].ToString() + "&nbsp;" + lj + "&nbsp;" + t + "&nbsp;" + o +
               "</td><td width='30%'><a href='right.aspx?active=cont_list&cid=" + drv["cid"].ToString() + "'>查看内容</a> | " + ad + " | " + add +
                " | " + ek + " | " + del + " </td><td width='8%'>" + drv["px"].ToString() +
                "</td><td align='center' width='5'><input name='Cate' type='checkbox' id='19' /></td></tr>");
            //调用分类的实现  递归  分类可以无限
            zfl(Convert.ToInt32(drv["cid"].ToString()), "&nbsp;&nbsp;&nbsp;&nbsp;" + str);
        }
    }
}
