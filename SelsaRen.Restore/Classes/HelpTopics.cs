namespace SelsaRen.Restore.Classes
{
    /// <summary>The web pages the Help, Support and Resources buttons open.</summary>
    public static class HelpTopics
    {
        public const string KnowledgebaseLink = "https://www.vendor.example/restore/knowledgebase";
        public const string SupportCenter = "https://support.vendor.example/";
        public const string ProductPageLink = "https://www.vendor.example/restore";
        public const string ContactUsLink = "https://www.vendor.example/contact";
    }
}
