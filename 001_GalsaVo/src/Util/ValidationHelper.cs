using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Xamarin.Forms;

namespace GalsaVo.Util
{
    public static class ValidationHelper
    {
        /// <summary>
        /// Checks the model's data annotations and shows each message in the page's label named
        /// "{model type}_{property}Error", hiding the labels of valid properties. The names in
        /// fieldsToSkip are not checked.
        /// </summary>
        public static bool IsFormValid(object model, Page page, string[] fieldsToSkip = null)
        {
            bool isValid = true;
            var properties = model.GetType().GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(ValidationAttribute), true).Any());
            foreach (var property in properties)
            {
                if (fieldsToSkip != null && fieldsToSkip.Contains(property.Name))
                    continue;

                var errors = new List<ValidationResult>();
                var context = new ValidationContext(model) { MemberName = property.Name };
                bool propertyValid = Validator.TryValidateProperty(property.GetValue(model), context, errors);
                isValid &= propertyValid;

                var label = page.FindByName<Label>($"{model.GetType().Name}_{property.Name}Error");
                if (label != null)
                {
                    label.Text = propertyValid ? string.Empty : errors[0].ErrorMessage;
                    label.IsVisible = !propertyValid;
                }
            }
            return isValid;
        }
    }
}
