/*
 * Manages movies, their categories, extra posters, comments, scores, wish flags and links through
 * an IMovie data object from the factory. Most methods forward unchanged, but the delete and edit
 * methods also remove poster and upload files from disk. They read the file names from the
 * database first, then run the database change, and remove files only when exactly one row was
 * affected, so any other count leaves every file in place. Paths are built three ways:
 * DelMovieSort and EditMovie prepend the server root path, DelMovie prepends "~/", and
 * DelMoviePoster prepends "../../".
 */
using System.Data;

namespace SollaDor.Home
{
    public class Movie
    {
        /// <summary>
        /// Created once per Movie instance and shared by every method, including those that remove
        /// files.
        /// </summary>
        private SollaDor.Factory.IMovie dal;
        public Movie()
        {
            dal = SollaDor.Factory.DataAccess.CreateMovie();
        }

        /// <summary>
        /// 取自己赞得最多/好的5部热门片
        /// </summary>
        /// <param name="Num">条数</param>
        /// <param name="flg">0是自己的，1是好友的，2是最新的影片</param>
        /// <returns>find,title,movieid,posterfile</returns>
        public DataTable GetTopMovie(int Num, int flg)
        {
            return dal.GetTopMovie(Num, flg);
        }

        /// <summary>
        /// 随机取5部影片
        /// </summary>
        /// <returns></returns>
        public DataTable RandMovie()
        {
            return dal.RandMovie();
        }

        /// <summary>
        /// 好友想看的影片
        /// </summary>
        public DataTable FriendThinkLookMovie(int UsreID)
        {
            return dal.FriendThinkLookMovie(UsreID);

        }

        public DataTable MyThinkLookMovie(int UserID)
        {
            return dal.MyThinkLookMovie(UserID);
        }

        public DataTable getTopFriendMovie(int UserID)
        {
            return dal.getTopFriendMovie(UserID);

        }

        public DataTable FriendMovieComm(int UserID, int MovieID)
        {
            return dal.FriendMovieComm(UserID, MovieID);
        }


        /// <summary>
        /// 添加影片分类
        /// </summary>
        /// <param name="SortName"></param>
        /// <returns></returns>
        public int AddMovieSort(string SortName)
        {
            return dal.AddMovieSort(SortName);
        }

        /// <summary>
        /// 添加影片分类帖
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int AddSortForMovie(SollaDor.Model.MovieSortInfo Info)
        {
            return dal.AddSortForMovie(Info);
        }

        /// <summary>
        /// 获取某一影片的分类
        /// </summary>
        /// <param name="movieid"></param>
        /// <returns></returns>
        public DataTable getSortForMovie(int movieid)
        {
            return dal.getSortForMovie(movieid);
        }

        /// <summary>
        /// 获取影片分类列表
        /// </summary>
        /// <returns></returns>
        public DataTable getDictMovieSortList()
        {
            return dal.getDictMovieSortList();
        }

        public int EditMovieSort(string SortName, int ID)
        {
            return dal.EditMovieSort(SortName, ID);
        }

        public SollaDor.Model.Dict_MovieSortInfo MovieSortInfo(int ID)
        {
            return dal.MovieSortInfo(ID);
        }

        public int DelMovieSort(int ID)
        {
            //先取得要删除的数据
            DataTable dtMoviePost = dal.getMoviePostFileForSort(ID);
            // Both lists are read before the delete below, so their file names are still in hand
            // after it.
            DataTable dtMovieUp = dal.getMovieUpFileForSort(ID);

            //执行删除
            int EffectRow = dal.DelMovieSort(ID);
            //循环删除多重海报文件
            if (EffectRow == 1)
            {
                // Root path and stored name are joined by plain string concatenation, with no
                // separator inserted between them.
                string PostPath = SollaDor.Common.ServerInfo.GetRootPath();

                // A null table skips only its own loop; the other list is still processed.
                if (dtMoviePost != null)
                {

                    for (int i = 0; i < dtMoviePost.Rows.Count; i++)
                    {
                        // The stored PosterFile is relative, so it is appended to the server root
                        // path to form the full file path.
                        // The shared default poster of movies added without one stays.
                        if (!dtMoviePost.Rows[i]["PosterFile"].ToString().EndsWith("/default.jpg"))
                            SollaDor.Common.Public.DelFile(PostPath + dtMoviePost.Rows[i]["PosterFile"].ToString());
                    }
                    // Clear and Dispose release the table once its names have been used; nothing
                    // reads it afterwards.
                    dtMoviePost.Clear();
                    dtMoviePost.Dispose();
                }
                if (dtMovieUp != null)
                {
                    // Upload files have no default-file exception: every FileName row is removed.
                    for (int i = 0; i < dtMovieUp.Rows.Count; i++)
                    {
                        SollaDor.Common.Public.DelFile(PostPath + dtMovieUp.Rows[i]["FileName"].ToString());
                    }
                    dtMovieUp.Clear();
                    dtMovieUp.Dispose();

                }
            }
            // Returned unchanged, so callers can tell 1, where files were also removed, from any
            // other count, where nothing was removed from disk.
            return EffectRow;
        }

        public DataTable getMovieGut(int MovieID)
        {
            return dal.getMovieGut(MovieID);
        }

        //添加影片
        public int AddMovie(SollaDor.Model.MovieInfo Info)
        {
            return dal.AddMovie(Info);
        }

        //更新影片
        public int EditMovie(SollaDor.Model.MovieInfo Info)
        {
            // Read before the update so the old PosterFile is still known once the row holds the
            // new one.
            SollaDor.Model.MovieInfo minfo = GetMovieInfo(Info.MovieID);
            int EffectRow = dal.EditMovie(Info);
            // With a count other than 1 the old poster stays on disk.
            if (EffectRow == 1)
            {
                //删除原始海报
                string PostPath = SollaDor.Common.ServerInfo.GetRootPath();
                // The previous poster is deleted when the update affects one row and the new
                // PosterFile is a different value. If GetMovieInfo returned null, this line
                // throws.
                if (minfo.PosterFile != Info.PosterFile)
                    SollaDor.Common.Public.DelFile(PostPath + minfo.PosterFile);

            }
            return EffectRow;
        }

        //删除影片
        public int DelMovie(int MovieID)
        {
            SollaDor.Model.MovieInfo mInfo = new SollaDor.Model.MovieInfo();
            // Loaded before the delete so the main poster name is still known after the row is
            // removed.
            mInfo = GetMovieInfo(MovieID);
            // Extra poster rows for this movie, fetched before the delete for the same reason.
            DataTable mpList = dal.getMoviePoster(MovieID);
            int EffectRow = dal.DelMovie(MovieID);
            if (EffectRow == 1)
            {
                // The shared default poster, meaning any path ending "/default.jpg", is kept;
                // other main posters are removed under the "~/" prefix, so "upload/m1.jpg" becomes
                // "~/upload/m1.jpg".
                if (!mInfo.PosterFile.EndsWith("/default.jpg"))
                    SollaDor.Common.Public.DelFile("~/" + mInfo.PosterFile);
                if (mpList != null)
                {
                    for (int i = 0; i < mpList.Rows.Count; i++)
                    {
                        // Extra posters get no default check; every FileName row is removed with
                        // the same "~/" prefix.
                        SollaDor.Common.Public.DelFile("~/" + mpList.Rows[i]["FileName"].ToString());
                    }
                    //释放内存
                    mpList.Clear();
                    mpList.Dispose();
                }
            }
            return EffectRow;
        }

        public SollaDor.Model.MoviePosterInfo getMoviePosterInfo(int ID)
        {
            // DelMoviePoster reads this before deleting a poster row.
            return dal.getMoviePosterInfo(ID);
        }

        //删除影片多重海报
        public int DelMoviePoster(int ID)
        {
            SollaDor.Model.MoviePosterInfo mpInfo = new SollaDor.Model.MoviePosterInfo();
            // Read first so FileName is known after the poster row is deleted.
            mpInfo = getMoviePosterInfo(ID);

            int EffectRow = dal.DelMoviePoster(ID);
            if (EffectRow == 1)
            {
                // Uses the "../../" prefix, so a stored "upload/p2.jpg" is passed as
                // "../../upload/p2.jpg".
                SollaDor.Common.Public.DelFile("../../" + mpInfo.FileName);
            }
            return EffectRow;
        }

        //影片审核
        public int LockMovie(int id, int islock)
        {
            return dal.LockMovie(id, islock);
        }



        public int SetPosterFile(int MovieID, string PosterFile)
        {
            SollaDor.Model.MovieInfo mInfo = new SollaDor.Model.MovieInfo();
            mInfo = GetMovieInfo(MovieID);

            // Unlike EditMovie, this path removes no old poster file; only the stored value
            // changes.
            int EffectRow = dal.SetPosterFile(MovieID, PosterFile);

            return EffectRow;
        }

        public int SaveComment(int UserID, int MovieID, string Comment)
        {
            // Comment text is forwarded without trimming or length checks.
            return dal.SaveComment(UserID, MovieID, Comment);
        }

        public string getComment(int UserID, int MovieID)
        {
            return dal.getComment(UserID, MovieID);
        }


        public int SaveScore(int UserID, int MovieID, int Score)
        {
            // Score is forwarded without a range check at this layer.
            return dal.SaveScore(UserID, MovieID, Score);
        }

        public int UpdateWanna(int MovieID, int UserID, bool tag)
        {
            // UpdateWanna and UpdateWonna take the same arguments in the same order but call
            // different data methods.
            return dal.UpdateWanna(MovieID, UserID, tag);

        }

        public int UpdateWonna(int MovieID, int UserID, bool tag)
        {
            return dal.UpdateWonna(MovieID, UserID, tag);
        }

        public SollaDor.Model.MovieInfo GetMovieInfo(int MovieID)
        {
            // EditMovie, DelMovie and SetPosterFile call this before changing data.
            return dal.GetMovieInfo(MovieID);
        }

        /// <summary>
        /// 添加多重海报
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int AddMoviePoster(SollaDor.Model.MoviePosterInfo Info)
        {
            return dal.AddMoviePoster(Info);
        }

        public int getScore(int UserID, int MovieID)
        {
            return dal.getScore(UserID, MovieID);
        }

        /// <summary>
        /// 添加影片外链
        /// </summary>
        /// <returns></returns>
        public int InsertMovieURL(int MovieID, int UserID, string MovieName, string MovieURL, int isLock)
        {
            // isLock is forwarded as given; this layer sets no default lock state for new links.
            return dal.InsertMovieURL(MovieID, UserID, MovieName, MovieURL, isLock);
        }

        /// <summary>
        /// 获取影片类型名称
        /// </summary>
        /// <param name="SortID"></param>
        /// <returns></returns>
        public string GetMovieSortName(int SortID)
        {
            return dal.GetMovieSortName(SortID);
        }


        public DataTable GetMovieUserList(int MovieID)
        {
            return dal.GetMovieUserList(MovieID);
        }

    }
}
