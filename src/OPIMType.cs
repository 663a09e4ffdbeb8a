/*
 * Six named kinds; their implicit values run zero (MBox) to five (PkgInfo).
 */
namespace MSGDuplicatesRemover
{
    public enum OPIMType
    {
        MBox,
        VCard,
        Text,
        Directory,
        Info,
        PkgInfo
    }
}
