/*
 * Checks that a SearchFilters' From and To dates fall inside the optional
 * RestrictedFrom–RestrictedTo window and that To is not before From. Every comparison is
 * inclusive, so a date equal to a bound passes.
 */
using FluentValidation;
using HouseWeb.Core.Domain.Models.Search;

namespace HouseWeb.Core.Domain.Validators
{
    public class SearchFiltersValidator : AbstractValidator<SearchFilters>
    {
        public SearchFiltersValidator()
        {
            // Each window rule runs only when its bound has a value; with only RestrictedFrom set,
            // for example, the two RestrictedTo rules are skipped. FluentValidation comparison
            // rules pass a null DateFrom or DateTo.
            RuleFor(m => m.DateTo).LessThanOrEqualTo(m => m.RestrictedTo)
                .When(m => m.RestrictedTo.HasValue).WithMessage("The 'To' date must be within the parliamentary term");

            RuleFor(m => m.DateTo).GreaterThanOrEqualTo(m => m.RestrictedFrom)
           .When(m => m.RestrictedFrom.HasValue).WithMessage("The 'To' date must be within the parliamentary term");

            RuleFor(m => m.DateFrom).LessThanOrEqualTo(m => m.RestrictedTo)
                .When(m => m.RestrictedTo.HasValue).WithMessage("The 'From' date must be within the parliamentary term");

            RuleFor(m => m.DateFrom).GreaterThanOrEqualTo(m => m.RestrictedFrom)
                .When(m => m.RestrictedFrom.HasValue).WithMessage("The 'From' date must be within the parliamentary term");

            // Runs only when DateFrom is set; equal From and To dates are accepted.
            RuleFor(m => m.DateTo).GreaterThanOrEqualTo(m => m.DateFrom)
           .When(m => m.DateFrom.HasValue).WithMessage("'To' date must be greater than or equal to 'From' date");
        }
    }
}
