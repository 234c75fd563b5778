/*
 * Point weights per activity: view 1, reply 2, comment 4.
 */
using System.Web;
using System.Data.Linq;

using Dalrovio.Models;


namespace Dalrovio.Helpers
{
    public enum RankPoints : int
    {
        View          =  1,
        Reply         =  2,
        Comment       =  4
    }
}
