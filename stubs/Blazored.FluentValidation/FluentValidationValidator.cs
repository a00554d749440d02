// Stand-in for Blazored.FluentValidation's FluentValidationValidator, which NuGet does not serve
// here. It validates the EditForm's model with the FluentValidation validator registered for the
// model's type (IValidator<TModel> in the service provider) and puts the messages into the
// EditContext, so OnValidSubmit runs only for a valid model.
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Blazored.FluentValidation;

/// <summary>
/// Place inside an EditForm. With no validator registered for the model type, every model passes.
/// </summary>
public class FluentValidationValidator : ComponentBase, IDisposable
{
    [CascadingParameter] private EditContext EditContext { get; set; } = default!;

    [Inject] private IServiceProvider ServiceProvider { get; set; } = default!;

    private ValidationMessageStore _messages = default!;
    private EditContext _subscribed;

    protected override void OnParametersSet()
    {
        if (EditContext == null)
        {
            throw new InvalidOperationException($"{nameof(FluentValidationValidator)} must be placed inside an EditForm.");
        }

        if (ReferenceEquals(EditContext, _subscribed))
        {
            return;
        }

        Unsubscribe();
        _messages = new ValidationMessageStore(EditContext);
        EditContext.OnValidationRequested += HandleValidationRequested;
        EditContext.OnFieldChanged += HandleFieldChanged;
        _subscribed = EditContext;
    }

    private void HandleValidationRequested(object sender, ValidationRequestedEventArgs args) => Validate(null);

    private void HandleFieldChanged(object sender, FieldChangedEventArgs args) => Validate(args.FieldIdentifier);

    /// <summary>
    /// Validates the whole model, then keeps the messages of every field (field is null) or of the
    /// one field that changed.
    /// </summary>
    private void Validate(FieldIdentifier? field)
    {
        var model = EditContext.Model;
        var validatorType = typeof(IValidator<>).MakeGenericType(model.GetType());
        if (ServiceProvider.GetService(validatorType) is not IValidator validator)
        {
            return;
        }

        var result = validator.Validate(new ValidationContext<object>(model));
        if (field is { } changed)
        {
            _messages.Clear(changed);
        }
        else
        {
            _messages.Clear();
        }

        foreach (var failure in result.Errors)
        {
            var identifier = new FieldIdentifier(model, failure.PropertyName);
            if (field is null || identifier.Equals(field.Value))
            {
                _messages.Add(identifier, failure.ErrorMessage);
            }
        }

        EditContext.NotifyValidationStateChanged();
    }

    private void Unsubscribe()
    {
        if (_subscribed != null)
        {
            _subscribed.OnValidationRequested -= HandleValidationRequested;
            _subscribed.OnFieldChanged -= HandleFieldChanged;
        }
    }

    public void Dispose() => Unsubscribe();
}
