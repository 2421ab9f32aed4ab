// Stand-in for the CSM API's NITF image support data (part of the CSM stand-in in stubs/Csm).
using System.Collections.Generic;

namespace Csm
{
    /// <summary>
    /// What a plugin is handed for one image segment: the file, the segment's index and image
    /// category (ICAT), and its tagged record extensions (own and overflow) as tag and data.
    /// </summary>
    public class Isd
    {
        public Isd(string fileName, int imageIndex, string imageCategory, List<KeyValuePair<string, string>> tres)
        {
            FileName = fileName;
            ImageIndex = imageIndex;
            ImageCategory = imageCategory;
            Tres = tres;
        }

        public string FileName { get; private set; }

        public int ImageIndex { get; private set; }

        public string ImageCategory { get; private set; }

        public List<KeyValuePair<string, string>> Tres { get; private set; }
    }
}
