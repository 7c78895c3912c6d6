/*
 * Declares a read-write Zone property so implementers can hand out their zone.
 */
using ContamBase.nsIcons;

namespace Contam_Results_Viewer
{
    interface IZonePointer
    {
        Zone Zone { get; set; }
    }
}
