/*
 * Builds finished HTML pages by reading a template file from the configured template folder and
 * filling its placeholder tags with values from the database, fetched through sys_view queries.
 * Each public page method (index_temp, category_temp, guest_temp, view_temp) reads one template
 * and runs it through a fixed chain. include pastes in sub-templates, th fills site-wide fields,
 * tag_rep inserts stored snippets, memu and smemu expand menu blocks, arclist expands article
 * lists, and list and guestbook pages end with a paging step. The block methods work alike: a
 * regex finds each block, nbq reads integer attributes from its opening tag, and a *_rep method
 * repeats the block body once per query row through sz_rep. The only state shared across calls is
 * the configuration-derived fields and the cl instance.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.IO;

/// <summary>
///模板类
/// </summary>
public class templist
{
    //全局变量
    private string install = System.Configuration.ConfigurationSettings.AppSettings["install"].ToString();
    /// <summary>
    /// Virtual path of the template folder, built as install + temp_url + "/" + temp_dir + "/";
    /// with install "/", temp_url "tpl" and temp_dir "blue" it becomes "/tpl/blue/". Every template
    /// and include name is appended to it before MapPath, and th also exposes it as
    /// {garlerix:skin}.
    /// </summary>
    private string temp_url = System.Configuration.ConfigurationSettings.AppSettings["install"].ToString() + System.Configuration.ConfigurationSettings.AppSettings["temp_url"].ToString() + "/" + System.Configuration.ConfigurationSettings.AppSettings["temp_dir"].ToString() + "/";
    ClassLibrary.Class1 cl = new ClassLibrary.Class1();
    /// <summary>
    /// 构造函数
    /// </summary>
	public templist()
	{
		
	}
    /// <summary>
    /// 整数参数过滤，非整数取0
    /// </summary>
    /// <param name="str">参数</param>
    /// <returns>整数字符串</returns>
    private string int_str(string str)
    {
        // Parses the text as a 64-bit integer and writes it back out, so "007" gives "7", " 5 "
        // gives "5", and "12a", "" or null give "0". The result is concatenated into SQL text by
        // the callers.
        long n;
        if (long.TryParse(str, out n))
        {
            return n.ToString();
        }
        return "0";
    }
    /// <summary>
    /// 网站首页模板
    /// </summary>
    /// <returns>返回模板源码</returns>
    public string index_temp()
    {
        // The template file name for the home page is stored in the itemp column of the system row
        // with id 1. This lookup sits outside the try, so a missing row makes DefaultView[0] throw
        // to the caller.
        DataSet ds2 = cl.sys_view("select itemp from system where id=1", "system");
        DataRowView dr2 = ds2.Tables[0].DefaultView[0];
        string itemp = dr2.Row["itemp"].ToString();
        string str;
        try
        {
            // The try also covers index_replace, so a missing template file and any exception
            // raised while filling it (for example a missing include file or tag row) come back as
            // the red error snippet, not as a thrown exception.
            str = System.Web.HttpContext.Current.Server.MapPath(temp_url + itemp);
            using (StreamReader sr = new StreamReader(str))
            {
                str = index_replace(sr.ReadToEnd());
            }
            return str;
        }
        catch (Exception ex)
        {
            str = "<b><font color='#ff0000'>QCMS错误提示：</font></b><br>" + ex.Message;
            return str;
        }
    }
    /// <summary>
    /// 列表页模板
    /// </summary>
    /// <returns></returns>
    public string category_temp(string cid, int page)
    {
        // cid is reduced to digits by int_str before it goes into the query; a cid with no
        // category row throws at DefaultView[0], outside the try.
        DataSet ds2 = cl.sys_view("select ctemp,cname,keyword,info from category where cid=" + int_str(cid), "category");
        DataRowView dr2 = ds2.Tables[0].DefaultView[0];
        string ctemp = dr2.Row["ctemp"].ToString();
        string str;
        try
        {
            str = System.Web.HttpContext.Current.Server.MapPath(temp_url + ctemp);
            using (StreamReader sr = new StreamReader(str))
            {
                // cid is passed on exactly as received. The paging code puts int_str(cid) into its
                // queries but puts the raw cid into the page link URLs.
                str = cate_replace(sr.ReadToEnd(), cid, page);
            }
            // The category fields are substituted after cate_replace, so {garlerix:cname}
            // placeholders brought in by include files are also filled.
            str = str.Replace("{garlerix:cname}", dr2.Row["cname"].ToString());
            str = str.Replace("{garlerix:keyword}", dr2.Row["keyword"].ToString());
            str = str.Replace("{garlerix:info}", dr2.Row["info"].ToString());
            return str;
        }
        catch (Exception ex)
        {
            str = "<b><font color='#ff0000'>QCMS错误提示：</font></b><br>" + ex.Message;
            return str;
        }
    }
    /// <summary>
    /// 留言模板
    /// </summary>
    /// <param name="page">留言页</param>
    /// <returns>留言模板</returns>
    public string guest_temp(int page)
    {
        string str;
        try
        {
            // The guestbook always uses the fixed file guest.html from the template folder, not a
            // file name from the database.
            str = System.Web.HttpContext.Current.Server.MapPath(temp_url + "guest.html");
            using (StreamReader sr = new StreamReader(str))
            {
                str = guest_replace(sr.ReadToEnd(), page);
            }
            // No category row exists for the guestbook, so the category-name placeholder is filled
            // with a fixed heading text.
            str = str.Replace("{garlerix:cname}", "留言反馈");
            return str;
        }
        catch (Exception ex)
        {
            str = "<b><font color='#ff0000'>QCMS错误提示：</font></b><br>" + ex.Message;
            return str;
        }
    }
    /// <summary>
    /// 内容页模板
    /// </summary>
    /// <param name="id">内容页ID</param>
    /// <returns>模板源码</returns>
    public string view_temp(string id)
    {
        // Two lookups happen before any template is read: the article row by newsid, then its
        // category row through the article's cid, which supplies the ntemp template name. Either
        // lookup finding no row throws here, outside the try.
        DataSet ds2 = cl.sys_view("select * from news where newsid=" + int_str(id), "news");//实例化Class1对象，调用sys_view查询方法
        DataRowView dr2 = ds2.Tables[0].DefaultView[0];
        string ssid = dr2.Row["cid"].ToString();
        DataSet ds3 = cl.sys_view("select * from category where cid=" + ssid, "category");//实例化Class1对象，调用sys_view查询方法
        DataRowView dr3 = ds3.Tables[0].DefaultView[0];
        string ntemp = dr3.Row["ntemp"].ToString();
        string odlstr;
        // oldzfb and resstr are parallel arrays: sz_rep replaces oldzfb[i] with resstr[i], so both
        // must keep the same order and length. Here curl and url are absolute, prefixed with
        // install.
        string[] oldzfb ={ "{cbq:cid}",
                           "{cbq:cname}",
                           "{cbq:nkeyword}",
                           "{cbq:ninfo}",
                           "{cbq:ntitle}",
                           "{cbq:id}",
                           "{cbq:ncontent}",
                           "{cbq:posttime}",
                           "{cbq:readcount}",
                           "{cbq:img}",
                           "{cbq:curl}",
                           "{cbq:url}" };
        string[] resstr ={ dr2.Row["cid"].ToString(),
                           dr3.Row["cname"].ToString(),
                           dr2.Row["nkeyword"].ToString(),
                           dr2.Row["ninfo"].ToString(),
                           dr2.Row["ntitle"].ToString(),
                           dr2.Row["newsid"].ToString(),
                           dr2.Row["ncontent"].ToString(),
                           dr2.Row["posttime"].ToString(),
                           dr2.Row["readcount"].ToString(),
                           dr2["img"].ToString(),
                           install + "list.aspx?cid=" + dr2.Row["cid"].ToString(),
                           install + "view.aspx?id=" + dr2.Row["newsid"].ToString() };
        // Only the file read is guarded. On failure odlstr holds the error snippet, and that
        // snippet still passes through the whole chain below.
        try
        {
            string tempurl = System.Web.HttpContext.Current.Server.MapPath(temp_url + ntemp);
            using (StreamReader sr = new StreamReader(tempurl))
            {
                odlstr = sr.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            odlstr = "<b><font color='#ff0000'>QCMS错误提示：</font></b><br>" + ex.Message;
        }
        // Unlike the other page methods, include and the following steps run outside any try, so a
        // missing include file or tag row throws to the caller.
        odlstr = include(odlstr);//include函数
        odlstr = th(odlstr);//替换头部信息
        // The article fields are filled after th and before tag_rep, so {cbq:...} tags that arrive
        // inside tag snippets stay as written.
        odlstr = sz_rep(oldzfb, resstr, odlstr);//置换数据
        odlstr = tag_rep(odlstr);//tag方法
        odlstr = memu(odlstr);//memu递归循环方法
        odlstr = smemu(odlstr);//smemu递归循环方法
        odlstr = arclist(odlstr);//文档列表
        return odlstr;
    }
    /// <summary>
    /// 首页置换方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string index_replace(string str)
    {
        // Order matters. th runs before tag_rep, so {garlerix:...} placeholders inside tag
        // snippets stay as written. Lists run last so that menus and snippets may contain list
        // blocks.
        str = include(str);//include函数
        str = th(str);//替换头部信息
        str = tag_rep(str);//tag方法
        str = memu(str);//memu递归循环方法
        str = smemu(str);//smemu递归循环方法
        str = arclist(str);//文档列表
        return str;
    }
    /// <summary>
    /// 列表页置换方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string cate_replace(string str, string cid, int page)
    {
        // Same chain as index_replace, with pagelist added last so that a pagelist block may come
        // from an include file or a tag snippet.
        str = include(str);//include函数
        str = th(str);//替换头部信息
        str = tag_rep(str);//tag方法
        str = memu(str);//memu递归循环方法
        str = smemu(str);//smemu递归循环方法
        str = arclist(str);//文档列表
        // pagelist runs after arclist, so the {pages} marker it fills is not touched by the
        // earlier steps.
        str = pagelist(str, cid, page);
        return str;
    }
    /// <summary>
    /// 留言列表置换方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string guest_replace(string str, int page)
    {
        // Same chain as index_replace, with the guestbook listing appended as the final step.
        str = include(str);//include函数
        str = th(str);//替换头部信息
        str = tag_rep(str);//tag方法
        str = memu(str);//memu递归循环方法
        str = smemu(str);//smemu递归循环方法
        str = arclist(str);//文档列表
        // guestlist is last, so a guestlist block brought in by an include or a snippet is still
        // expanded.
        str = guestlist(str, page);//留言列表
        return str;
    }

    /// <summary>
    /// 文档列表arclist替换方法
    /// </summary>
    /// <param name="str">要替换的字符串</param>
    /// <returns>返回源码</returns>
    public string arclist(string str)
    {
        // The pattern matches "{arclist", then the attribute text lazily up to the first "}", then
        // the body lazily up to the first "{arcend}". For "{arclist cid=3
        // row=5}<li>{fqesy:ntitle}</li>{arcend}", group 1 is " cid=3 row=5" and group 2 is the li
        // body. Blocks cannot nest, because the first {arcend} closes the outer block.
        Regex reg_memu = new Regex(@"{arclist([\s\S.]*?)}([\s\S.]*?){arcend}");//arclist正则
        MatchCollection matches_memu = reg_memu.Matches(str);//实例化匹配结果对象
        // This early return matters: the loop result gstr starts as "", so with zero matches the
        // method would otherwise return an empty page.
        if (matches_memu.Count == 0)//如果没有匹配结果
        {
            return str;
        }
        //分配匹配结果数组空间
        string[] zfc = new string[matches_memu.Count];
        string[] nzfc = new string[matches_memu.Count];
        int[] cid = new int[matches_memu.Count];
        int[] row = new int[matches_memu.Count];
        int[] tlen = new int[matches_memu.Count];
        int[] info = new int[matches_memu.Count];
        int[] tim = new int[matches_memu.Count];
        int[] att = new int[matches_memu.Count];
        int[] ord = new int[matches_memu.Count];
        string[] where = new string[matches_memu.Count];
        string[] paixu = new string[matches_memu.Count];
        string[] oldstr = new string[matches_memu.Count];
        string[] newstr = new string[matches_memu.Count];
        // After the loop gstr holds the text with every block replaced; each pass stores its
        // result back into str so that the next replacement builds on it.
        string gstr = "";
        for (int i = 0; i < matches_memu.Count; i++)
        {
            // Running the regex again on the matched text gives the same groups as the match
            // itself: zfc gets the attribute text and nzfc gets the block body.
            Match mat_memu = reg_memu.Match(matches_memu[i].ToString());//匹配结果
            oldstr[i] = matches_memu[i].ToString();
            zfc[i] = mat_memu.Groups[1].ToString();
            nzfc[i] = mat_memu.Groups[2].ToString();

            // nbq returns 0 for any attribute that is absent. A block without cid therefore lists
            // articles whose cid is 0.
            cid[i] = nbq(zfc[i], "cid");
            row[i] = nbq(zfc[i], "row");
            tlen[i] = nbq(zfc[i], "tlen");
            info[i] = nbq(zfc[i], "info");
            tim[i] = nbq(zfc[i], "tim");
            att[i] = nbq(zfc[i], "att");
            ord[i] = nbq(zfc[i], "ord");

            // Any nonzero att restricts the list to articles whose img is neither null nor empty;
            // the condition is appended after the cid test in the SQL.
            if (att[i] == 0)//如果图片属性为0，则不限制
            {
                where[i] = "";
            }
            else
            {
                where[i] = "and img is not null and img<>''";//否则只取有图片的文档
            }
            // Only the value 0 is replaced, and an absent attribute reads as 0, so "{arclist
            // cid=3}" lists 10 rows with 20-width titles and 100-width descriptions.
            if (row[i] == 0)//如果行数为0，则为10行
            {
                row[i] = 10;
            }
            if (tlen[i] == 0)//如果标题长度为0，则为20个字符
            {
                tlen[i] = 20;
            }
            if (info[i] == 0)//如果描述长度为0，则为100个字符
            {
                info[i] = 100;
            }
            // ord=2 carries its own "and tuijian=1" filter ahead of its ORDER BY. With att=1,
            // cid=3 and ord=2 the query ends "where news.cid=3 and img is not null and img<>'' and
            // tuijian=1 order by newsid desc".
            switch (ord[i])//根据排序参数排序
            { 
                case 1:
                    paixu[i] = "order by readcount desc";
                    break;
                case 2:
                    paixu[i] = "and tuijian=1 order by newsid desc";
                    break;
                default:
                    paixu[i] = "order by newsid desc"; 
                    break;
            }

            // The att parameter of arc_cont_rep receives the where fragment, not the raw att
            // number.
            newstr[i] = arc_cont_rep(nzfc[i], cid[i], row[i], tlen[i], info[i], tim[i], where[i], paixu[i]);//调用arc_cont_rep处理文档列表方法
            // Replace swaps every occurrence of this exact block text. If two blocks are
            // identical, both are filled on the first pass, and later passes for the duplicate
            // find nothing to replace.
            gstr = str.Replace(oldstr[i], newstr[i]);//第一次置换
            str = gstr;//置换后的源码赋值给str,循环置换直到结束
        }
        return gstr;//返回置换后源码
    }
    /// <summary>
    /// 获得页面内自定义变量值
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public int nbq(string a, string b)
    {
        // The pattern is the attribute name followed by "=" and zero or more digits. The first
        // such text anywhere in the string matches, not only a whole word, and a minus sign is
        // never captured.
        Regex reg_memu = new Regex(b + @"=[0-9]*");//参数正则
        Match mat_memu = reg_memu.Match(a);//匹配结果
        // With no match Groups[0] is empty, and "row=" followed by no digits also reduces to
        // empty; both cases return 0. For "row=8 tlen=30" and the name "row", the match "row=8"
        // becomes "8".
        if (mat_memu.Groups[0].ToString().Replace(b + "=", "") == "")//如果没有则取空字符串
        {
            return 0;
        }
        else
        {
            // Convert.ToInt32 throws OverflowException when the digits exceed the int range, for
            // example row=99999999999.
            return Convert.ToInt32(mat_memu.Groups[0].ToString().Replace(b + "=", ""));//否则返回自定义值
        }
    }
    /// <summary>
    /// arclist循环方法
    /// </summary>
    /// <param name="str">要置换源码</param>
    /// <param name="cid">分类ID</param>
    /// <param name="row">行数</param>
    /// <param name="tlen">标题长度</param>
    /// <param name="info">描述长度</param>
    /// <param name="tim">时间显示属性</param>
    /// <param name="att">图片显示属性</param>
    /// <param name="paixu">排序属性</param>
    /// <returns>返回置换源码 </returns>

    public string arc_cont_rep(string str, int cid, int row, int tlen, int info, int tim, string att, string px)
    {
        string res = "";

        // With row=5, cid=3, an empty att and the default px, the query reads "select top 5
        // news.*,category.* from news left join category on news.cid=category.cid where news.cid=3
        // order by newsid desc".
        DataSet ds = cl.sys_view("select top " + row + " news.*,category.* from news left join category on news.cid=category.cid where news.cid=" + cid + " " + att + " " + px, "news");
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            string[] zfas ={ 
                "{fqesy:newsid}",
                "{fqesy:ntitle}",
                "{fqesy:ncontent}",
                "{fqesy:posttime}",
                "{fqesy:readcount}",
                "{fqesy:cname}",
                "{fqesy:img}",
                "{fqesy:curl}",
                "{fqesy:url}",
                "{fqesy:ninfo}"};
            // Both ncontent and ninfo are cut to the info width, and the title to tlen. Unlike
            // page_cont_rep, curl and url here are relative links without the install prefix.
            string[] strs ={ dr["newsid"].ToString(),
            cut(dr["ntitle"].ToString(), tlen),
            cut(dr["ncontent"].ToString(), info),
            time_type(dr["posttime"].ToString(), tim),
            dr["readcount"].ToString(),
            dr["cname"].ToString(),
            dr["img"].ToString(),
            "list.aspx?cid="+dr["cid"].ToString(),
            "view.aspx?id="+dr["newsid"].ToString(),
            cut(dr["ninfo"].ToString(),info)};
            // The body is copied once per returned row and the copies are joined in query order;
            // no rows give "", so the whole block disappears from the page.
            res += sz_rep(zfas, strs, str);
        }
        return res;
    }
    /// <summary>
    /// 置换数据原理
    /// </summary>
    /// <param name="aa">修改字符串数组</param>
    /// <param name="bb">修改后字符串数组</param>
    /// <param name="str">模板文件源</param>
    /// <returns></returns>
    public string sz_rep(string[] aa, string[] bb, string str)
    {
        // Replacements run in array order, each on the result of the previous one, so a value that
        // itself contains a later placeholder gets replaced too. bb must be at least as long as
        // aa, or indexing bb throws.
        for (int i = 0; i < aa.Count(); i++)
        {
            str = str.Replace(aa[i], bb[i]);
        }
        return str;
    }
    //------------------字符串操作 begin-----------------------------
    /// <summary>
    /// 格式化时间类型
    /// </summary>
    /// <param name="str">时间参数</param>
    /// <param name="type">显示类型</param>
    /// <returns></returns>
    public string time_type(string str, int type)
    {
        // The stored text is parsed with DateTime.Parse under the current culture, and a value
        // that does not parse (for example an empty string) throws FormatException. tim=0, which
        // is also what an absent tim attribute gives, selects the default full format.
        switch (type)
        {
            case 1:
                DateTime ott1 = DateTime.Parse(str);
                return ott1.ToString("yyyy年MM月dd日");
            case 2:
                DateTime ott2 = DateTime.Parse(str);
                return ott2.ToString("yy-MM-dd");
            case 3:
                DateTime ott3 = DateTime.Parse(str);
                return ott3.ToString("HH:mm:ss");
            case 4:
                DateTime ott4 = DateTime.Parse(str);
                return ott4.ToString("HH:mm");
            default:
                DateTime ott = DateTime.Parse(str);
                return ott.ToString("yyyy-MM-dd-HH:mm:ss");
        }
    }
    /// <summary>
    /// 截取字符串长度，中文两字符计算
    /// </summary>
    /// <param name="str">字符串</param>
    /// <param name="s">长度</param>
    /// <returns></returns>
    public string cut(string str, int s)
    {
        // l is the width accumulated so far, c is the index of the character being examined, and d
        // is that character's width.
        int l = 0;
        int c = 0;
        int d = 0;
        // Code points from 0x4E00 to 0x9FFF, both included, count as Chinese.
        int g = Convert.ToInt32("4e00", 16);
        int f = Convert.ToInt32("9fff", 16);
        // Keeps the longest leading part whose width is at most s, each Chinese character adding
        // 2 and any other character 1. An empty string therefore returns empty.
        for (c = 0; c < str.Length; c++)
        {
            // Only characters in this range count as 2; full-width punctuation and other
            // characters outside it count as 1.
            if ((str[c] >= g) && (str[c] <= f))
            {
                // A Chinese character
                d = 2;
            }
            else
            {
                d = 1;

            }
            // Stops before the character that would push the width past s. With s=5, "中文ab" takes
            // 2, 2 and 1, then the second letter would reach 6, giving "中文a". With s of 0 or less
            // the result is empty.
            if (l + d > s) { break; }
            l += d;
        }
        // If the loop never breaks, c equals str.Length and the whole string is returned; no
        // ellipsis is added when text is cut.
        return str.Substring(0, c);
    }

    //-----------------字符串操作 end------------------------------
    /// <summary>
    /// include方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string include(string str)
    {
        // A tag such as {include:head.html} is read from temp_url + "head.html". The matches are
        // taken from the text as it was before any replacement, so include tags inside an included
        // file stay literal.
        Regex reg_memu = new Regex(@"{include:([\s\S.]*?)}");//include正则
        MatchCollection matches_memu = reg_memu.Matches(str);//实例化匹配结果对象
        if (matches_memu.Count == 0)//如果没有匹配结果
        {
            return str;
        }
        //分配匹配结果数组空间
        string[] oldstr = new string[matches_memu.Count];
        string[] newstr = new string[matches_memu.Count];
        string[] srcstr = new string[matches_memu.Count];
        string gstr = "";
        for (int i = 0; i < matches_memu.Count; i++)
        {
            oldstr[i] = matches_memu[i].ToString();
            Match mat_memu = reg_memu.Match(matches_memu[i].ToString());//匹配结果
            // MapPath turns the template-relative virtual path into a physical file path for
            // StreamReader.
            newstr[i] = System.Web.HttpContext.Current.Server.MapPath(temp_url + mat_memu.Groups[1].ToString());

            // There is no try here: a missing file throws FileNotFoundException to the caller,
            // which the page methods catch only when this call sits inside their try.
            using (StreamReader sr = new StreamReader(newstr[i]))//读取子模板内容
            {
                srcstr[i] = sr.ReadToEnd();
            }
            // Every occurrence of the same include tag is replaced on the first pass, so a file
            // included twice is read twice but pasted in on the first pass.
            gstr = str.Replace(oldstr[i], srcstr[i]);//第一次置换
            str = gstr;//置换后的源码赋值给str,循环置换直到结束    
        }
        return gstr;//返回置换后源码
    }
    /// <summary>
    /// 替换头部信息方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string th(string str)
    {
        // The system row with id 1 is read again on every call, so site settings take effect
        // without a restart.
        DataSet ds1 = cl.sys_view("select * from system where id=1", "system");
        DataRowView drv1 = ds1.Tables["system"].DefaultView[0];
        string[] tstr ={ "{garlerix:webname}", 
                          "{garlerix:copyright}", 
                          "{garlerix:install}",
                          "{garlerix:time}",
                          "{garlerix:keyword_all}",
                          "{garlerix:charset}",
                          "{garlerix:info_all}",
                          "{garlerix:domain}",
                          "{garlerix:skin}",
                          "{garlerix:version}"
                          };
        // The order must match tstr. time is the moment of rendering in the default culture
        // format, domain comes from the request's Host header, and charset and version come from
        // app settings.
        string[] tstr1 ={ drv1.Row["webname"].ToString(), 
                         drv1.Row["copyright"].ToString(),
                         install, 
                         DateTime.Now.ToString(), 
                         drv1.Row["keywords"].ToString(), 
                         System.Configuration.ConfigurationSettings.AppSettings["charset"].ToString(), 
                         drv1.Row["info"].ToString(),
                         System.Web.HttpContext.Current.Request.ServerVariables["HTTP_HOST"],
                         temp_url,
                         System.Configuration.ConfigurationSettings.AppSettings["version"].ToString()
                         };
        return sz_rep(tstr, tstr1, str);
    }

    /// <summary>
    /// memu方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string memu(string str)
    {
        // A block looks like "{memu row=6}<a href='{fqesy:murl}'>{fqesy:mname}</a>{memuend}"; only
        // the row attribute is read.
        Regex reg_memu = new Regex(@"{memu([\s\S.]*?)}([\s\S.]*?){memuend}");//memu正则
        MatchCollection matches_memu = reg_memu.Matches(str);//实例化匹配结果对象
        if (matches_memu.Count == 0)//如果没有匹配结果
        {
            return str;
        }
        //分配匹配结果数组空间
        string[] oldstr = new string[matches_memu.Count];
        string[] newstr = new string[matches_memu.Count];
        string[] zfc = new string[matches_memu.Count];
        string[] nzfc = new string[matches_memu.Count];
        int[] row = new int[matches_memu.Count];
        string gstr = "";
        for (int i = 0; i < matches_memu.Count; i++)
        {
            Match mat_memu = reg_memu.Match(matches_memu[i].ToString());//匹配结果
            oldstr[i] = matches_memu[i].ToString();
            zfc[i] = mat_memu.Groups[1].ToString();
            nzfc[i] = mat_memu.Groups[2].ToString();

            row[i] = nbq(zfc[i], "row");

            // Unlike arclist, no default applies here: row=0 or an absent row becomes "select top
            // 0", which returns no rows, so the block renders empty.
            newstr[i] = menu_rep(nzfc[i], row[i]);
            gstr = str.Replace(oldstr[i], newstr[i]);//第一次置换
            str = gstr;//置换后的源码赋值给str,循环置换直到结束    
        }
        return gstr;//返回置换后源码
    }
    /// <summary>
    /// memu核心方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string menu_rep(string str, int row)
    {
        string res = "";
        // Only top-level categories (pcid=0) are listed, ordered by px and then by cid for equal
        // px.
        string ts = "select top " + row + " * from category where pcid=0 order by px asc,cid asc";
        DataSet ds = cl.sys_view(ts, "category");
        string url;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            string[] zfas ={ 
                "{fqesy:mname}",
                "{fqesy:mcid}",
                "{fqesy:mkeyword}",
                "{fqesy:minfo}",
                "{fqesy:murl}",
                "{fqesy:mimg}"
                };
            // When linkture is exactly "1" the stored link is used as written; any other value
            // builds an internal list link under install.
            if (dr["linkture"].ToString() == "1")
            {
                url = dr["link"].ToString();
            }
            else
            {
                url = install + "list.aspx?cid=" + dr["cid"].ToString();
            }
            string[] strs ={ dr["cname"].ToString(),
            dr["cid"].ToString(),
            dr["keyword"].ToString(),
            dr["info"].ToString(),
            url,
            dr["cimg"].ToString()};
            res += sz_rep(zfas, strs, str);
        }
        return res;
    }

    /// <summary>
    /// smemu方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string smemu(string str)
    {
        // A block looks like "{class row=5 cid=2}...{classend}"; its body uses {fqesy:c...}
        // placeholders, which do not clash with memu's {fqesy:m...} set.
        Regex reg_memu = new Regex(@"{class([\s\S.]*?)}([\s\S.]*?){classend}");//class正则
        MatchCollection matches_memu = reg_memu.Matches(str);//实例化匹配结果对象
        if (matches_memu.Count == 0)//如果没有匹配结果
        {
            return str;
        }
        //分配匹配结果数组空间
        string[] oldstr = new string[matches_memu.Count];
        string[] newstr = new string[matches_memu.Count];
        string[] zfc = new string[matches_memu.Count];
        string[] nzfc = new string[matches_memu.Count];
        int[] row = new int[matches_memu.Count];
        int[] cid = new int[matches_memu.Count];
        string gstr = "";
        for (int i = 0; i < matches_memu.Count; i++)
        {
            Match mat_memu = reg_memu.Match(matches_memu[i].ToString());//匹配结果
            oldstr[i] = matches_memu[i].ToString();
            zfc[i] = mat_memu.Groups[1].ToString();
            nzfc[i] = mat_memu.Groups[2].ToString();

            row[i] = nbq(zfc[i], "row");
            // An absent cid reads as 0, which lists the top-level categories in the same order
            // that memu uses.
            cid[i] = nbq(zfc[i], "cid");

            newstr[i] = smenu_rep(nzfc[i], row[i], cid[i]);
            gstr = str.Replace(oldstr[i], newstr[i]);//第一次置换
            str = gstr;//置换后的源码赋值给str,循环置换直到结束    
        }
        return gstr;//返回置换后源码
    }
    /// <summary>
    /// Repeats the body once for each child category whose pcid equals cid, up to row entries;
    /// row=0 yields nothing.
    /// </summary>
    public string smenu_rep(string str, int row, int cid)
    {
        string res = "";
        string ts = "select top " + row + " * from category where pcid=" + cid.ToString() + " order by px asc,cid asc";
        DataSet ds = cl.sys_view(ts, "category");
        string link;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (dr["linkture"].ToString() == "1")
            {
                link = dr["link"].ToString();
            }
            else
            {
                link = install + "list.aspx?cid=" + dr["cid"].ToString();
            }

            string[] zfas ={ 
                "{fqesy:cname}",
                "{fqesy:ccid}",
                "{fqesy:ckeyword}",
                "{fqesy:cinfo}",
                "{fqesy:curl}",
                "{fqesy:cimg}"
                };
            string[] strs ={ dr["cname"].ToString(),
             dr["cid"].ToString(),
             dr["keyword"].ToString(),
             dr["info"].ToString(),
             link,
             dr["cimg"].ToString()};
            res += sz_rep(zfas, strs, str);
        }
        return res;
    }
    /// <summary>
    /// Tag方法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string tag_rep(string str)
    {
        string gstr = "";//第一次源码字符串
        string[] oldstr;//修改前数组
        string[] newstr;//修改后数组
        // Only {qbq:digits} tags match; the digits are the id of a row in bq, and the tag is
        // replaced by that row's bq text.
        Regex reg_memu = new Regex(@"{qbq:([0-9]+)}");//tag正则
        MatchCollection matches_memu = reg_memu.Matches(str);//实例化匹配结果对象
        if (matches_memu.Count == 0)//如果没有匹配结果
        {
            return str;
        }
        //分配匹配结果数组空间
        oldstr = new string[matches_memu.Count];
        newstr = new string[matches_memu.Count];
        for (int i = 0; i < matches_memu.Count; i++)
        {
            oldstr[i] = matches_memu[i].ToString();
            Match mat_memu = reg_memu.Match(matches_memu[i].ToString());//匹配结果
            newstr[i] = mat_memu.Groups[1].ToString();
            // The id comes from the digits-only capture, so the query text is purely numeric; an
            // id with no row makes DefaultView[0] throw.
            DataSet ds2 = cl.sys_view("select * from bq where id=" + newstr[i], "bq");//取出Tag标签源码
            DataRowView dr2 = ds2.Tables[0].DefaultView[0];
            // The inserted snippet is not scanned again for {qbq:} tags in this call, so a tag
            // inside a snippet stays literal.
            gstr = str.Replace(oldstr[i], dr2.Row["bq"].ToString());//第一次置换
            str = gstr;//置换后的源码赋值给str,循环置换直到结束
        }
        return gstr;//返回源码
    }
    /// <summary>
    /// 分页代码
    /// </summary>
    /// <param name="str"></param>
    /// <param name="cid"></param>
    /// <param name="page"></param>
    /// <returns></returns>
    public string pagelist(string str, string cid, int page)
    {
        // Only the first pagelist block is processed; any later block in the same page is left as
        // written.
        Regex reg_page = new Regex(@"{pagelist([\s\S.]*?)}([\s\S.]*?){pageend}");//pagelist正则
        Match mat_page = reg_page.Match(str);//匹配结果
        // A failed Match gives an empty Groups[0], which is how "no block" is detected here.
        if ((mat_page.Groups[0].ToString() == "") || (mat_page.Groups[0].ToString() == null))//如果匹配结果位空
        {
            return str;//返回原始源码
        }
        else
        {
            // zfc is the whole block, body included, so an attribute missing from the opening tag
            // can be picked up from matching text inside the body.
            string zfc = mat_page.Groups[0].ToString();//返回第一个匹配结果
            int row = nbq(zfc, "row");//每页显示行数
            int tlen = nbq(zfc, "tlen");//标题字符长度
            int tim = nbq(zfc, "tim");//时间类型属性
            int info = nbq(zfc, "info");//描述字符长度                     
            if (row == 0)//如果行数为0，则为10行
            {
                row = 10;
            }
            if (tlen == 0)//如果标题长度为0，则为20个字符
            {
                tlen = 20;
            }
            if (info == 0)//如果描述长度为0，则为100个字符
            {
                info = 100;
            }
            // tim has no default: 0 makes time_type use its full format.
            string src_res = page_cont_rep(mat_page.Groups[2].ToString(), row, tlen, info, tim,cid,page);
            string src_pages = pages_cont(row, cid, page);
            string gstr = str.Replace(zfc, src_res);
            // Every {pages} marker anywhere in the page gets the page links, including markers
            // outside the block.
            gstr = gstr.Replace("{pages}", src_pages);
            return gstr;
        }
    }
    /// <summary>
    /// 留言列表方法
    /// </summary>
    /// <param name="str"></param>
    /// <param name="page"></param>
    /// <returns></returns>
    public string guestlist(string str, int page)
    {
        // Same scheme as pagelist, for guestbook entries: only the first block is filled, and
        // {pages} gets guestbook page links.
        Regex reg_page = new Regex(@"{guestlist([\s\S.]*?)}([\s\S.]*?){guestend}");//guestlist正则
        Match mat_page = reg_page.Match(str);//匹配结果
        if ((mat_page.Groups[0].ToString() == null) || (mat_page.Groups[0].ToString() == ""))//如果匹配结果位空
        {
            return str;//返回原始源码
        }
        else
        {
            string zfc = mat_page.Groups[0].ToString();//返回第一个匹配结果
            int row = nbq(zfc, "row");//每页显示行数
            int tlen = nbq(zfc, "tlen");//标题字符长度
            int tim = nbq(zfc, "tim");//时间类型属性
            int info = nbq(zfc, "info");//描述字符长度                     
            if (row == 0)//如果行数为0，则为10行
            {
                row = 10;
            }
            if (tlen == 0)//如果标题长度为0，则为20个字符
            {
                tlen = 20;
            }
            if (info == 0)//如果描述长度为0，则为100个字符
            {
                info = 100;
            }
            // The body is filled for the clamped page, and guest_pages_cont clamps the same page
            // the same way, so the entries and the page links agree.
            string src_res = guest_cont_rep(mat_page.Groups[2].ToString(), row, tlen, info, tim, page);
            string src_pages = guest_pages_cont(row, page);
            string gstr = str.Replace(zfc, src_res);
            gstr = gstr.Replace("{pages}", src_pages);
            return gstr;
        }
    }
    /// <summary>
    /// guest循环方法
    /// </summary>
    /// <param name="cont"></param>
    /// <param name="row"></param>
    /// <param name="tlen"></param>
    /// <param name="info"></param>
    /// <param name="tim"></param>
    /// <param name="page"></param>
    /// <returns></returns>
    public string guest_cont_rep(string cont, int row, int tlen, int info, int tim, int page)
    {
        string res = "";
        // Every guest row is loaded, newest id first, and paging is done in memory.
        string ts = "select * from guest order by id desc";
        DataSet ds = cl.sys_view(ts, "category");
        //分页
        int pages = (ds.Tables[0].Rows.Count - 1) / row;
        // pages is the last zero-based page index, (count - 1) / row: 25 rows at 10 per page give
        // 24 / 10 = 2, so pages 0 to 2. Zero rows give -1 / 10 = 0 under C# truncation. page is
        // then clamped into 0..pages, so 9 becomes 2 and -1 becomes 0.
        if (page > pages)
        {
            page = pages;
        }
        if (page < 0)
        {
            page = 0;
        }//page
        // Visits the indexes row*page through row*page+row-1 and stops at the row count: with 25
        // rows, page 2 shows indexes 20 to 24, and with zero rows nothing is shown.
        for (int i = row * page; i < row * page + row; i++)
        {
            if (i == ds.Tables[0].Rows.Count || i > ds.Tables[0].Rows.Count)
                break;
            string[] zfas ={ 
                "{fqesy:id}",
                "{fqesy:title}",
                "{fqesy:name}",
                "{fqesy:email}",
                "{fqesy:ip}",
                "{fqesy:hf}",
                "{fqesy:content}",
                "{fqesy:posttime}"
                };
            // title, name, email, ip and content are HTML-encoded; hf is inserted after a reply
            // label exactly as stored, and times is inserted as stored without time_type.
            string[] strs ={ 
            ds.Tables[0].Rows[i]["id"].ToString(),
            HttpUtility.HtmlEncode(cut(ds.Tables[0].Rows[i]["title"].ToString(),tlen)),
            HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["name"].ToString()),
            HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["email"].ToString()),
            HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["ip"].ToString()),
            "<b>管理员回复：<br></b>"+ds.Tables[0].Rows[i]["hf"].ToString(),
            HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["content"].ToString()),
            ds.Tables[0].Rows[i]["times"].ToString()
            };
            res += sz_rep(zfas, strs, cont);
        }
        return res;
    }
    /// <summary>
    /// pagelist循环方法
    /// </summary>
    /// <param name="cont"></param>
    /// <param name="row"></param>
    /// <param name="tlen"></param>
    /// <param name="info"></param>
    /// <param name="tim"></param>
    /// <param name="cid"></param>
    /// <param name="page"></param>
    /// <returns></returns>
    public string page_cont_rep(string cont, int row, int tlen, int info, int tim,string cid,int page)
    {
        string res = "";
        // All articles of the category are loaded with no ORDER BY, so list order is whatever
        // order the database returns; paging then slices in memory.
        string ts = "select news.*,category.* from news left join category on news.cid=category.cid where news.cid="+int_str(cid)+"";
        DataSet ds = cl.sys_view(ts, "category");
        //分页
        int pages = (ds.Tables[0].Rows.Count - 1) / row;
        // Same paging arithmetic and clamping as guest_cont_rep, applied to this category's
        // article count.
        if (page > pages)
        {
            page = pages;
        }
        if (page < 0)
        {
            page = 0;
        }//page
        for (int i = row * page; i < row * page + row; i++)
        {
            if (i == ds.Tables[0].Rows.Count || i > ds.Tables[0].Rows.Count)
                break;
            string[] zfas ={ 
            "{fqesy:newsid}",
            "{fqesy:ntitle}",
            "{fqesy:ncontent}",
            "{fqesy:posttime}",
            "{fqesy:readcount}",
            "{fqesy:cname}",
            "{fqesy:img}",
            "{fqesy:curl}",
            "{fqesy:url}",
            "{fqesy:ninfo}"
            };
            // Here curl and url are absolute, prefixed with install, unlike the relative links in
            // arc_cont_rep.
            string[] strs ={ 
            ds.Tables[0].Rows[i]["newsid"].ToString(),
            cut(ds.Tables[0].Rows[i]["ntitle"].ToString(),tlen),
            cut(ds.Tables[0].Rows[i]["ncontent"].ToString(),info),
            time_type(ds.Tables[0].Rows[i]["posttime"].ToString(),tim),
            ds.Tables[0].Rows[i]["readcount"].ToString(),
            ds.Tables[0].Rows[i]["cname"].ToString(),
            ds.Tables[0].Rows[i]["img"].ToString(),
            install+"list.aspx?cid="+ds.Tables[0].Rows[i]["cid"].ToString(),
            install+"view.aspx?id="+ds.Tables[0].Rows[i]["newsid"].ToString(),
            cut(ds.Tables[0].Rows[i]["ninfo"].ToString(),info)
            };
            res += sz_rep(zfas, strs, cont);
        }
        return res;
    }
    /// <summary>
    /// 错误提示页面
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string err_view(string str)
    {
        // Wraps a message in the same red error heading used by the page methods' catch blocks;
        // the message is appended as given.
        return "<b><font color='#ff0000'>QCMS错误提示：</font></b><br>" + str;
    }
    /// <summary>
    /// 分页代码内核
    /// </summary>
    /// <param name="row"></param>
    /// <param name="cid"></param>
    /// <param name="page"></param>
    /// <returns></returns>
    public string pages_cont(int row, string cid, int page)
    {
        string res;
        // Counts the category's articles with a separate query using the same sanitized cid, so
        // the page count should match the slicing in page_cont_rep.
        string ts = "select * from news where cid=" + int_str(cid);
        DataSet ds = cl.sys_view(ts, "news");
        //分页
        int pages = (ds.Tables[0].Rows.Count - 1) / row;
        // Same clamping as the list itself, so the links are built for the page actually shown.
        if (page > pages)
        {
            page = pages;
        }
        if (page < 0)
        {
            page = 0;
        }
        // Page 0 shows first and previous as plain text; the last page shows next and last as
        // plain text; any other page links all four. With 25 rows, 10 per page and page 1,
        // previous is 0, next is 2, last is 2, and the label shows 第2页 because it displays page +
        // 1.
        if (page == 0)
        {
            res = "首页&nbsp;上一页&nbsp;第" + (page + 1) + "页&nbsp;<a href='list.aspx?cid=" + cid + "&page=" + (page + 1) + "'>下一页</a>&nbsp;<a href='list.aspx?cid=" + cid + "&page=" + (pages) + "'>尾页</a>";
        }
        else if (page == pages)
        {
            res = "<a href='list.aspx?cid=" + cid + "&page=0'>首页</a>&nbsp;<a href='list.aspx?cid=" + cid + "&page=" + (page - 1) + "'>上一页</a>&nbsp;第" + (page + 1) + "页&nbsp;下一页&nbsp;尾页";
        }
        else
        {
            res = "<a href='list.aspx?cid=" + cid + "&page=0'>首页</a>&nbsp;<a href='list.aspx?cid=" + cid + "&page=" + (page - 1) + "'>上一页</a>&nbsp;第" + (page + 1) + "页&nbsp;<a href='list.aspx?cid=" + cid + "&page=" + (page + 1) + "'>下一页</a>&nbsp;<a href='list.aspx?cid=" + cid + "&page=" + (pages) + "'>尾页</a>";
        }
        return res;
    }
    /// <summary>
    /// guest分页
    /// </summary>
    /// <param name="row"></param>
    /// <param name="page"></param>
    /// <returns></returns>
    public string guest_pages_cont(int row, int page)
    {
        string res;
        // Same link scheme as pages_cont, pointing at guest.aspx and counting every guest row.
        DataSet ds = cl.sys_view("select * from guest order by id desc", "news");
        //分页
        int pages = (ds.Tables[0].Rows.Count - 1) / row;
        if (page > pages)
        {
            page = pages;
        }
        if (page < 0)
        {
            page = 0;
        }
        if (page == 0)
        {
            res = "首页&nbsp;上一页&nbsp;第" + (page + 1) + "页&nbsp;<a href='guest.aspx?page=" + (page + 1) + "'>下一页</a>&nbsp;<a href='guest.aspx?page=" + (pages) + "'>尾页</a>";
        }
        else if (page == pages)
        {
            res = "<a href='guest.aspx?page=0'>首页</a>&nbsp;<a href='guest.aspx?page=" + (page - 1) + "'>上一页</a>&nbsp;第" + (page + 1) + "页&nbsp;下一页&nbsp;尾页";
        }
        else
        {
            res = "<a href='guest.aspx?page=0'>首页</a>&nbsp;<a href='guest.aspx?page=" + (page - 1) + "'>上一页</a>&nbsp;第" + (page + 1) + "页&nbsp;<a href='guest.aspx?page=" + (page + 1) + "'>下一页</a>&nbsp;<a href='guest.aspx?page=" + (pages) + "'>尾页</a>";
        }
        return res;
    }
}
