/// <summary>
/// Holds compile-time constants describing the source-control state at build time: whether the tree
/// had uncommitted changes, the branch, commit identifiers, the commit count since the base tag,
/// and the base and semantic version parts. Every value is a string except IsDirty, so each can be
/// embedded in text without parsing.
/// </summary>
internal class ThisAssembly
{
    public class Git
    {
        public const bool IsDirty = false;
        public const string IsDirtyString = "false";
        public const string Branch = "master";
        public const string Commit = "9da10c6";
        public const string Sha = "9da10c6668378b0e88a7d044b67f1241bad11b4a";
        public const string Commits = "4";
        public const string Tag = "0.5.0-4-g9da10c6";
        public const string BaseTag = "0.5.0";

        public class BaseVersion
        {
            public const string Major = "0";
            public const string Minor = "5";
            public const string Patch = "0";
        }

        public class SemVer
        {
            public const string Major = "0";
            public const string Minor = "5";
            /// <summary>
            /// SemVer.Patch equals Commits, while BaseVersion.Patch keeps the base tag's value.
            /// </summary>
            public const string Patch = "4";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "Tag";
        }
    }
}
