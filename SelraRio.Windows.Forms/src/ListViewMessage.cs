/*
 * List-view message numbers, each the list-view base 4096 plus an offset, e.g. LVM_GETHEADER is
 * 4096 + 31.
 */
using System.Web;

namespace SelraRio.Windows.Forms
{
    public enum ListViewMessage : uint
    {
        LVM_SETITEMSTATE = 4139,
        LVM_GETHEADER = 4127,
        LVM_ENABLEGROUPVIEW = 4253
    }
}
