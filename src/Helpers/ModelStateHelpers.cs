/*
 * Copies each rule violation into MVC model state as an error keyed by its property name, so each
 * message attaches to the matching form field.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

using Dalrovio.Models;


namespace Dalrovio.Helpers
{
    public static class ModelStateHelpers
    {
        public static void AddRuleViolations(this ModelStateDictionary modelState, IEnumerable<RuleViolation> errors)
        {
            foreach (RuleViolation violation in errors)
            {
                modelState.AddModelError(violation.PropertyName, violation.ErrorMessage);
            }
        }
    }
}
