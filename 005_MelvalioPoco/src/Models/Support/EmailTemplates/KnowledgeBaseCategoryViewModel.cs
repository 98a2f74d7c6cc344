/*
 * Carries a knowledge base category's name, description, visibility and creation and modification
 * details as settable properties with no logic.
 */
using System;
using Melvalio.Poco.Enums.Support;

namespace Melvalio.Poco.Models.Support.EmailTemplates
{
    public class KnowledgeBaseCategoryViewModel
    {
        public string Id { get; set; }
        public DateTime DateCreatedUtc { get; set; }
        public DateTime DateLastModifiedUtc { get; set; }
        public string CreatedByName { get; set; }
        public string CreatedById { get; set; }
        public string LastModifiedByName { get; set; }
        public string LastModifiedById { get; set; }
        public string CategoryName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so it may be unset; VisibilityName is set separately and not derived from it
        /// here.
        /// </summary>
        public ArticlePrivacy? Visibility { get; set; }
        public string VisibilityName { get; set; }

        public KnowledgeBaseCategoryViewModel()
        {

        }
    }
}
