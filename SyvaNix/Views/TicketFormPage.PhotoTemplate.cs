/*
 * Gives the page's photo grid a cell template built in code and attaches it in the constructor, so
 * each photo item appears as a fixed-size image.
 */
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class TicketFormPage : ContentPage
    {
        FlowListView listPhoto;

        public TicketFormPage()
        {
            InitializeComponent();
            // Set after InitializeComponent so listPhoto, which it builds, already exists;
            // assigning it earlier would throw on a null reference.
            listPhoto.FlowColumnTemplate = CreatePhotoTemplate();
        }

        private static DataTemplate CreatePhotoTemplate()
        {
            // The factory lambda runs once per cell, so every column gets its own Image and
            // StackLayout rather than sharing one view.
            return new DataTemplate(() =>
            {
                var photo = new Image
                {
                    HeightRequest = 100,
                    WidthRequest = 80,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The path "Data" is resolved against each item's binding context at runtime, so
                // renaming that member leaves the images blank without a compile error.
                photo.SetBinding(Image.SourceProperty, "Data");

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { photo }
                };
            });
        }
    }
}
