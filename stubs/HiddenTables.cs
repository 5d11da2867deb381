// Stand-in for the program's hidden string table and value blob (namespace Singletons). The table
// and the blob are not part of this source: every read gives the type's default ("", 0, 0.0).
// Nothing is decoded here.

namespace Singletons
{
    public static class StringTable
    {
        public static string ReadString(int offset)
        {
            return "";
        }
    }

    public static class ResourceBlob
    {
        public static int ReadInt32(int offset)
        {
            return 0;
        }

        public static double ReadDouble(int offset)
        {
            return 0.0;
        }
    }
}
