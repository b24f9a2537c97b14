using System.Collections.Generic;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// The bundles one AssetBundle depends on and the bundles that reference it.
    /// </summary>
    public class ABRelation
    {
        private string abName;

        // bundles this one depends on
        private List<string> depenceList = new List<string>();

        // bundles that reference this one
        private List<string> referenceList = new List<string>();

        public ABRelation(string abName)
        {
            this.abName = abName;
        }

        public void AddDepence(string abName)
        {
            if (!depenceList.Contains(abName))
            {
                depenceList.Add(abName);
            }
        }

        public void AddReference(string refAbName)
        {
            if (!referenceList.Contains(refAbName))
            {
                referenceList.Add(refAbName);
            }
        }
    }
}
