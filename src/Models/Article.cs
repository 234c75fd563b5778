/*
 * Adds validation and an author check to the mapped Article entity. OnValidate refuses any save
 * while GetRuleViolations yields something.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace Dalrovio.Models
{
    public partial class Article
    {
        public bool IsAuthor(string userName)
        {
            // String == is ordinal and case-sensitive, so "Admin" does not match "admin".
            return Author == userName;
        }

        public IEnumerable<RuleViolation> GetRuleViolations()
        {
            if (String.IsNullOrEmpty(Title))
                yield return new RuleViolation("Title is required", "Title");

            if (String.IsNullOrEmpty(Intro))
                yield return new RuleViolation("Intro is required", "Intro");
        }

        // Called by LINQ to SQL before the article is saved.
        private void OnValidate(ChangeAction action)
        {
            if (GetRuleViolations().Any())
                throw new ApplicationException("Rule violations prevent saving");
        }
    }
}
