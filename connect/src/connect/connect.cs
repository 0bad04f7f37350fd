using System.Data.SqlClient;

namespace connect
{
    /// <summary>
    /// connect 的摘要说明。
    /// it is connect to the SQLserver
    /// </summary>
    public class lianjie
    {
        /// <summary>
        /// Each call builds a new, unopened connection; the caller must open and dispose it.
        /// </summary>
        public static SqlConnection connection()
        {
            //创建数据库的连接
            // Returned closed, so no database round trip happens here.
            return new SqlConnection("server=dbhost.example\\sqlinstance;user id=sa;pwd=YOUR_PASSWORD;database=librarydatabase");//连接
        }
    }
}
