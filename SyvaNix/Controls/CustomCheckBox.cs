/*
 * A bindable checkbox view. Setting Checked to its current value does nothing. Otherwise the
 * setter stores the value in the two-way CheckedProperty, calls the CheckedChanged handlers with
 * the new state, and then raises a property change for Checked.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;

namespace SyvaNix.Controls
{
    public class CustomCheckBox : View, INotifyPropertyChanged
    {
         public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CustomCheckBox), false, BindingMode.TwoWay);
        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set {

                if (Checked == value)
                    return;
              
                SetValue(CheckedProperty, value);
                CheckedChanged?.Invoke(this, value);
                OnPropertyChanged(nameof(Checked));
            }
        }

        public EventHandler<bool> CheckedChanged;
    }
}
