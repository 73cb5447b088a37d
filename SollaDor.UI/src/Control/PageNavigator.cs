/*
 * Builds the HTML for a row of page links. It first clamps the page number, then picks a window of
 * up to ten page numbers around it. It then writes first and previous links, the numbered links
 * with the current page marked, and next and last links, each adding a Page query parameter to the
 * given url.
 */
using System;

namespace SollaDor.UI.Control
{
    public class PageNavigator
    {
        /// <summary>
        /// 分页页面HTML代码
        /// </summary>
        /// <param name="pageindex">页号</param>
        /// <param name="pagecount">页数</param>
        /// <param name="url">地址</param>
        public static string Pagination(int pageindex, int pagecount, string url)
        {
            int pageindex_next, pageindex_aback, page_from, page_to;
            string pagenavi = "";

            // Adds "?" when the url has no query yet and "&" otherwise, so "Page=n" can be
            // appended straight after.
            if (url.IndexOf("?") < 0) url += "?"; else url += "&";

            pageindex_next = 0; //下一页索引号
            pageindex_aback = 0; //上一页索引号
            page_from = 0; //页码生成的开始号
            page_to = 0; //页码生成的结束号

            //边缘检查
            if (pageindex < 1) pageindex = 1;
            // With pagecount 0 the index ends up 0, the loop and both end blocks emit nothing, and
            // the result is "".
            if (pageindex > pagecount) pageindex = pagecount;

            pageindex_next = pageindex + 1;
            pageindex_aback = pageindex - 1;

            // For example, with 20 pages, page 12 gives 8..17 and page 18 gives 11..20, since 23
            // is capped. Page 3 gives 1..10 after the start is raised to 1.
            page_from = (pageindex + 5) > pagecount ? (pagecount - 9) : (pageindex - 4);
            page_to = (pageindex < 5) ? 10 : (pageindex + 5);

            if (page_from < 1)
            {
                page_from = 1;
            }

            if (pagecount < page_to)
            {
                page_to = pagecount;
            }

            //生成页码URL
            //生成首页和上一页：
            pagenavi += (pageindex > 1)
                    ? "<a href=\"" + url + "Page=1\" title=\"首页\">|<</a>"
                    + "<a href=\"" + url + "Page=" + pageindex_aback + "\" title=\"上一页\"><</a>"
                    : "";

            //生成页码分布
            for (int i = page_from; i <= page_to; i++)
            {
                // The current page still gets a link, but with the "current bold" class.
                pagenavi += (pageindex != i)
                    ? "<a href=\"" + url + "Page=" + i + "\">" + i + "</a>"
                    : "<a href=\"" + url + "Page=" + i + "\" class=\"current bold\" title=\"当前所在页\">" + i + "</a>";
            }

            //生成下一页和尾页
            pagenavi += (pageindex != pagecount)
                    ? "<a href=\"" + url + "Page=" + pageindex_next + "\"  title=\"下一页\">></a>"
                    + "<a href=\"" + url + "Page=" + pagecount + "\"  title=\"最后一页\">>|</a>"
                    : "";

            return pagenavi;
        }
    }
}
