/*
 * Builds the ticket report page in code as a scrolling stack: a header, bound detail rows, an
 * observations entry, a three-column photo grid, a camera tap target and a send button. Data and
 * commands come through bindings, and visible text through the translation extension.
 */
using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SyvaNix.Controls;
using SyvaNix.Converters;

namespace SyvaNix.Views
{
    public partial class TicketFormPage : ContentPage
    {
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("intToStringConverter", new IntToStringConverter());
            SetDynamicResource(VisualElement.BackgroundColorProperty, "primary");
            Title = TranslateText("TicketFormReport");

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var rootLayout = new StackLayout();

            var headerLayout = new StackLayout
            {
                Padding = new Thickness(10)
            };
            headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "secondary");

            var headerLabel = new Label
            {
                TextColor = Color.White,
                Text = TranslateText("TicketHeaderTitle"),
                FontSize = 14
            };
            headerLayout.Children.Add(headerLabel);
            rootLayout.Children.Add(headerLayout);

            var bodyLayout = new StackLayout();

            var formLayout = new StackLayout
            {
                Spacing = 15,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var detailsLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var requestDateRow = CreateDetailRow("RequestDateLabel", new Binding("RequestDate", stringFormat: "{0:dd/MM/yyyy}"), 14);
            requestDateRow.VerticalOptions = LayoutOptions.FillAndExpand;
            detailsLayout.Children.Add(requestDateRow);
            detailsLayout.Children.Add(CreateDetailRow("CardNumberLabel", new Binding("CardNumber"), 14));
            detailsLayout.Children.Add(CreateDetailRow("OperationDateLabel", new Binding("OperationDate", stringFormat: "{0:dd/MM/yyyy HH:mm:ss}"), 14));
            detailsLayout.Children.Add(CreateDetailRow("OperationValueLabel", new Binding("Value", stringFormat: "€{0:N}"), 14));
            detailsLayout.Children.Add(CreateDetailRow("AuthorizationNumberLabel", new Binding("AuthorizationNumber"), 14));
            detailsLayout.Children.Add(CreateDetailRow("MicrofilmReferenceLabel", new Binding("MicrofilmReference"), 12));
            detailsLayout.Children.Add(CreateDetailRow("IncidenceNumberLabel", new Binding("IncidenceNumber"), 14));
            formLayout.Children.Add(detailsLayout);

            var separatorLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            };
            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Color = Color.LightGray
            };
            separatorLayout.Children.Add(separator);
            formLayout.Children.Add(separatorLayout);

            var observationsLayout = new StackLayout
            {
                Padding = new Thickness(15),
                Spacing = 5
            };
            var observationsLabel = new Label
            {
                TextColor = Color.Black,
                Text = TranslateText("Observations")
            };
            observationsLayout.Children.Add(observationsLabel);

            var observationsEntry = new CustomLineEntryControl();
            observationsEntry.SetBinding(CustomLineEntryControl.TextProperty, new Binding("Ticket.Observations"));
            observationsEntry.SetValue(CustomLineEntryControl.HeightRequestProperty, 80d);
            observationsLayout.Children.Add(observationsEntry);
            formLayout.Children.Add(observationsLayout);

            bodyLayout.Children.Add(formLayout);

            listPhoto = new FlowListView
            {
                StyleId = "listPhoto"
            };
            listPhoto.SetValue(FlowListView.FlowColumnCountProperty, 3);
            listPhoto.SeparatorVisibility = SeparatorVisibility.None;
            listPhoto.HasUnevenRows = false;
            listPhoto.VerticalOptions = LayoutOptions.Fill;
            listPhoto.SetBinding(FlowListView.FlowItemsSourceProperty, new Binding("TicketPhotos"));
            listPhoto.SetBinding(FlowListView.FlowItemTappedCommandProperty, new Binding("OnRemoveImageCommand"));
            listPhoto.SetBinding(FlowListView.FlowLastTappedItemProperty, new Binding("LastTappedImage"));
            listPhoto.RowHeight = 110;
            listPhoto.HeightRequest = 110;

            bodyLayout.Children.Add(listPhoto);

            var cameraLayout = new StackLayout
            {
                Spacing = 10,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var cameraImage = new Image
            {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("ic_camera_alt"),
                WidthRequest = 40
            };
            var cameraTap = new TapGestureRecognizer();
            cameraTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TakePictureCommand"));
            cameraImage.GestureRecognizers.Add(cameraTap);
            cameraLayout.Children.Add(cameraImage);
            bodyLayout.Children.Add(cameraLayout);

            rootLayout.Children.Add(bodyLayout);

            var sendButton = new Button
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                BorderWidth = 0
            };
            sendButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSendButtonVisible"));
            sendButton.Text = TranslateText("Send");
            sendButton.SetBinding(Button.CommandProperty, new Binding("NextCommand"));
            sendButton.SetDynamicResource(VisualElement.StyleProperty, "MainButtonStyle");
            rootLayout.Children.Add(sendButton);

            scrollView.Content = rootLayout;
            Content = scrollView;
        }

        /// <summary>
        /// Puts a bold translated title on the left and a bound value on the right, pushed there by
        /// EndAndExpand. Only the value's font size differs between rows.
        /// </summary>
        private static StackLayout CreateDetailRow(string titleKey, Binding valueBinding, double valueFontSize)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var titleLabel = new Label
            {
                Text = TranslateText(titleKey),
                FontAttributes = FontAttributes.Bold,
                FontSize = 15
            };
            titleLabel.SetDynamicResource(Label.TextColorProperty, "black");
            row.Children.Add(titleLabel);

            var valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, valueBinding);
            valueLabel.SetDynamicResource(Label.TextColorProperty, "black");
            valueLabel.FontSize = valueFontSize;
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            row.Children.Add(valueLabel);

            return row;
        }

        private static string TranslateText(string key)
        {
            // The extension gets a null service provider, and its result is cast to string.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
