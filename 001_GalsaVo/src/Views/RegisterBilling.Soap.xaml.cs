/*
 * Builds a billing-address form in code and sends it to a remote service. When the page appears,
 * it creates a new RegisterBillingViewModel as the binding context. It then loads the state and
 * city catalogs one after the other: each is fetched as XML, converted to JSON and stored on the
 * view model that the pickers bind to. Saving copies the view model's Billing fields, plus values
 * kept in Preferences, into an InsertBillingRequest and posts it as JSON. The reply text, checked
 * for "1200", decides whether the success or the failure alert is shown.
 */
using GalsaVo.Converters;
using GalsaVo.Models;
using GalsaVo.Services;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegisterBilling : ContentPage
	{
		/// <summary>
		/// Null until OnAppearing runs, and replaced by a new instance on every appearance. The
		/// picker handlers and save code dereference it, so they depend on OnAppearing having run
		/// first.
		/// </summary>
		RegisterBillingViewModel viewModel;
		public RegisterBilling()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds the whole visual tree by hand. Each required field gets a label whose HTML text
		/// adds a red asterisk, then a two-way bound Entry or a picker, then a hidden error label
		/// assigned to a page field. The Save button binds IsVisible to IsBusy through the inverter
		/// converter, and the activity indicator binds to it directly. Padding is 10,15,10,10 on
		/// iOS and 10 on every side elsewhere, and the back button is visible only on iOS.
		/// </summary>
		private void InitializeComponent()
		{
			var labelStyle = new Style(typeof(Label));
			labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
			labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });

			var entryStyle = new Style(typeof(Entry));
			entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });

			var styles = new ResourceDictionary();
			styles.Add("labelStyle", labelStyle);
			styles.Add("entryStyle", entryStyle);

			var inverter = new NegateBooleanConverter();
			Resources.Add("inverter", inverter);
			Resources.Add(styles);

			var primaryColor = (Color)Application.Current.Resources["PrimaryColor"];
			var headerGray = (Color)Application.Current.Resources["HeaderGray"];

			var formLayout = new StackLayout
			{
				Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(10, 15, 10, 10) : new Thickness(10)
			};

			var titleLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.White,
				FontSize = 25,
				FontFamily = "Bebas"
			};
			titleLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "UserBilling" }).ProvideValue(null));
			formLayout.Children.Add(titleLabel);

			BillingRequest_NameError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Alias <font color=\"red\">*</font>:", true),
				CreateEntry(entryStyle, "Billing.Name", Keyboard.Text),
				BillingRequest_NameError));

			RfcTypePicker = new Picker { BackgroundColor = Color.White, ItemDisplayBinding = new Binding("Text") };
			RfcTypePicker.SetBinding(Picker.ItemsSourceProperty, "RfcType");
			RfcTypePicker.SelectedIndexChanged += RfcTypePicker_SelectedIndexChanged;
			BillingRequest_RfcTypeError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Tipo <font color=\"red\">*</font>:", true),
				RfcTypePicker,
				BillingRequest_RfcTypeError));

			BillingRequest_BusinessNameError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Razón social <font color=\"red\">*</font>:", true),
				CreateEntry(entryStyle, "Billing.BusinessName", null),
				BillingRequest_BusinessNameError));

			BillingRequest_RfcError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "RFC <font color=\"red\">*</font>:", true),
				CreateEntry(entryStyle, "Billing.Rfc", null),
				BillingRequest_RfcError));

			BillingRequest_EmailError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Email <font color=\"red\">*</font>:", true),
				CreateEntry(entryStyle, "Billing.Email", Keyboard.Email),
				BillingRequest_EmailError));

			BillingRequest_StreetError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Calle <font color=\"red\">*</font>:", true),
				CreateEntry(entryStyle, "Billing.Street", null),
				BillingRequest_StreetError));

			var numberGrid = new Grid();
			numberGrid.ColumnDefinitions.Add(new ColumnDefinition());
			numberGrid.ColumnDefinitions.Add(new ColumnDefinition());

			BillingRequest_ExteriorNumberError = CreateErrorLabel();
			var exteriorSection = CreateSection(
				CreateFieldLabel(labelStyle, "Número exterior <font color=\"red\">*</font>:", true),
				CreateEntry(entryStyle, "Billing.ExteriorNumber", null),
				BillingRequest_ExteriorNumberError);
			Grid.SetColumn(exteriorSection, 0);
			numberGrid.Children.Add(exteriorSection);

			var interiorSection = CreateSection(
				CreateFieldLabel(labelStyle, "Interior:", false),
				CreateEntry(entryStyle, "Billing.InteriorNumber", null));
			Grid.SetColumn(interiorSection, 1);
			numberGrid.Children.Add(interiorSection);
			formLayout.Children.Add(numberGrid);

			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Referencia 1:", false),
				CreateEntry(entryStyle, "Billing.BetweenStreet1", null)));

			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Referencia 2:", false),
				CreateEntry(entryStyle, "Billing.BetweenStreet2", null)));

			BillingRequest_ZipCodeError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Código postal <font color=\"red\">*</font>:", true),
				CreateEntry(entryStyle, "Billing.ZipCode", Keyboard.Numeric),
				BillingRequest_ZipCodeError));

			BillingRequest_SuburbError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Colonia <font color=\"red\">*</font>:", true),
				CreateEntry(entryStyle, "Billing.Suburb", null),
				BillingRequest_SuburbError));

			StatePicker = new Picker { BackgroundColor = Color.White, ItemDisplayBinding = new Binding("Description") };
			StatePicker.SetBinding(Picker.ItemsSourceProperty, "States");
			StatePicker.SelectedIndexChanged += StatePicker_SelectedIndexChanged;
			BillingRequest_StateError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Estado <font color=\"red\">*</font>:", true),
				StatePicker,
				BillingRequest_StateError));

			CityPicker = new Picker { BackgroundColor = Color.White, ItemDisplayBinding = new Binding("Description") };
			CityPicker.SetBinding(Picker.ItemsSourceProperty, "Cities");
			CityPicker.SelectedIndexChanged += CityPicker_SelectedIndexChanged;
			BillingRequest_CityError = CreateErrorLabel();
			formLayout.Children.Add(CreateSection(
				CreateFieldLabel(labelStyle, "Ciudad <font color=\"red\">*</font>:", true),
				CityPicker,
				BillingRequest_CityError));

			SaveButton = new Button
			{
				Text = "Guardar",
				BackgroundColor = headerGray,
				TextColor = primaryColor,
				Margin = new Thickness(0, 30, 0, 0)
			};
			SaveButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverter));
			SaveButton.Clicked += SaveButton_Clicked;
			formLayout.Children.Add(SaveButton);

			var busyIndicator = new ActivityIndicator { IsRunning = true };
			busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			formLayout.Children.Add(busyIndicator);

			CloseButton = new Button
			{
				Text = "Regresar",
				BackgroundColor = headerGray,
				TextColor = primaryColor,
				Margin = new Thickness(0, 10, 0, 20),
				IsVisible = Device.RuntimePlatform == Device.iOS
			};
			CloseButton.Clicked += CloseButton_Clicked;
			formLayout.Children.Add(CloseButton);

			Content = new ScrollView
			{
				BackgroundColor = primaryColor,
				Content = formLayout
			};
		}

		/// <summary>
		/// Stacks the given views vertically in argument order, under a 20-unit top margin. With no
		/// arguments it returns an empty section.
		/// </summary>
		private static StackLayout CreateSection(params View[] children)
		{
			var section = new StackLayout { Margin = new Thickness(0, 20, 0, 0) };
			foreach (var child in children)
				section.Children.Add(child);
			return section;
		}

		/// <summary>
		/// Only when isHtml is true is the text rendered as HTML, which turns the font markup into
		/// a red asterisk. Labels for optional fields pass false and show their text as is.
		/// </summary>
		private static Label CreateFieldLabel(Style style, string text, bool isHtml)
		{
			var label = new Label { Style = style };
			if (isHtml)
				label.TextType = TextType.Html;
			label.Text = text;
			return label;
		}

		/// <summary>
		/// Binds Text two-way to a path on the binding context, for example "Billing.Rfc", so
		/// typing writes into viewModel.Billing. A null keyboard keeps the Entry's default
		/// keyboard.
		/// </summary>
		private static Entry CreateEntry(Style style, string path, Keyboard keyboard)
		{
			var entry = new Entry { Style = style };
			if (keyboard != null)
				entry.Keyboard = keyboard;
			entry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
			entry.IsSpellCheckEnabled = false;
			return entry;
		}

		/// <summary>
		/// Builds a hidden red label for validation messages. Its text is not set here.
		/// </summary>
		private static Label CreateErrorLabel()
		{
			return new Label
			{
				FontSize = 15,
				IsVisible = false,
				TextColor = Color.FromHex("#FF4C4C")
			};
		}

		/// <summary>
		/// States are awaited before cities. The pickers read both lists through their ItemsSource
		/// bindings to the view model bound just before.
		/// </summary>
		protected async override void OnAppearing()
		{
			base.OnAppearing();
			BindingContext = viewModel = new RegisterBillingViewModel();
			await LoadStates();
			await LoadCities();
		}

		/// <summary>
		/// The XML reply is loaded as an XmlDocument, re-serialized as JSON, and its
		/// getCatalogResult property is deserialized into ResponseMessageState. Any failure,
		/// including a missing getCatalogResult whose null ToString throws, is swallowed, and
		/// States is left as it was.
		/// </summary>
		private async Task LoadStates()
		{
			try
			{
				HttpClient client = new HttpClient();
				//asigna la URL y aguarda su respuesta
				var result = await client.GetAsync($"{SoapServices.URL}/Catalogs/Get/{StateService.catRequest.GetCatalog}");

				//formatea la respuesta como un string
				var response = await result.Content.ReadAsStringAsync();

				//lee el xml y lo parsea a Json
				var document = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(response);
				var text = JsonConvert.SerializeXmlNode(document);
				var jObject = JObject.Parse(text);
				string data = jObject["getCatalogResult"].ToString();

				//deserializa el json a un objeto de tipo ResponseMessageState
				ResponseMessageState responseMessage =  Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseMessageState>(data);
				viewModel.States = responseMessage.Items;
			}
			catch (Exception ex)
			{

			}
			
		}

		/// <summary>
		/// Follows the same steps as LoadStates against the city catalog. On any failure, Cities is
		/// left unchanged.
		/// </summary>
		private async Task LoadCities()
		{
			try
			{
				HttpClient client = new HttpClient();
				//asigna la URL y aguarda su respuesta
				var result = await client.GetAsync($"{SoapServices.URL}/Catalogs/Get/{CityService.catRequest.GetCatalog}");

				//formatea la respuesta como un string
				var response = await result.Content.ReadAsStringAsync();

				//lee el xml y lo parsea a Json
				var document = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(response);
				var text = JsonConvert.SerializeXmlNode(document);
				var jObject = JObject.Parse(text);
				string data = jObject["getCatalogResult"].ToString();

				//deserializa el json a un objeto de tipo ResponseMessageCity
				ResponseMessageCity responseMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseMessageCity>(data);
				viewModel.Cities = responseMessage.Items;
			}
			catch (Exception ex)
			{

			}

		}

		/// <summary>
		/// A SelectedIndex of -1 means nothing is chosen, so the view model's type error label is
		/// shown; any real choice hides it. The state and city handlers below follow the same rule.
		/// </summary>
		private void RfcTypePicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			var picker = (Picker)sender;

			if (picker.SelectedIndex < 0)
				viewModel.BillingRequest_RfcTypeError.IsVisible = true;
			else
				viewModel.BillingRequest_RfcTypeError.IsVisible = false;
		}

        private void StatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
			var picker = (Picker)sender;

			if (picker.SelectedIndex < 0)
				viewModel.BillingRequest_StateError.IsVisible = true;
			else
				viewModel.BillingRequest_StateError.IsVisible = false;
		}

        private void CityPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
			var picker = (Picker)sender;

			if (picker.SelectedIndex < 0)
				viewModel.BillingRequest_CityError.IsVisible = true;
			else
				viewModel.BillingRequest_CityError.IsVisible = false;
		}

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
			try
			{
				// Identifiers come from Preferences. When a key is absent, a fresh random Guid is
				// used; a stored value that is not a Guid makes Guid.Parse throw into the catch
				// below. AccountId and AccountIdString both read the AccountIdString key.
				var request = new GalsaVo.Services.InsertBillingRequest
				{
					
					InsertBilling = new Services.InsertBilling
					{
						
						BillingRequest = new Services.BillingRequest() //información del pedido de las cosas del usuario
						{
							ContactId=  Guid.Parse(Preferences.Get(Settings.ContactId, Guid.NewGuid().ToString())),
							Alias = viewModel.Billing.Name,
							AccountId = Guid.Parse(Preferences.Get(Settings.AccountIdString, Guid.NewGuid().ToString())),
							AccountIdString = Preferences.Get(Settings.AccountIdString,Guid.NewGuid().ToString()),
							AccountName =Preferences.Get(Settings.AccountName,"Error"),
							
							
							BilltoAddress1Street1 = viewModel.Billing.Street,
							BilltoAddress1City = viewModel.Billing.City,
							BilltoAddress1State =viewModel.Billing.State,
							BilltoAddress1Suburb= viewModel.Billing.Suburb,
							BilltoAddress1Zip= viewModel.Billing.ZipCode,
							
							BilltoBetweenStreet1= viewModel.Billing.BetweenStreet1,
							BilltoBetweenStreet2= viewModel.Billing.BetweenStreet2,
							BilltoContactEmailAddress= viewModel.Billing.Email,
							BilltoContactFirstName= viewModel.Billing.BusinessName,
							BilltoExteriorNumber= viewModel.Billing.ExteriorNumber,
							BilltoInteriorNumber=viewModel.Billing.InteriorNumber,
							RfcNumber =viewModel.Billing.Rfc,
							BilltoRfcRegimeType=viewModel.Billing.RfcType
						},
						Password= Services.SoapServices.Password,
						OBDEVIA_ValidationCode= Services.SoapServices.ValidationCode,
						UserName= Services.SoapServices.UserName
					}
				};
				// Set only after the request object is built, so an exception while building it
				// reaches the catch with IsBusy still false.
				viewModel.IsBusy = true;
				var httpClient = new HttpClient();
				//actualiza el URL para el req
				var url = $"{SoapServices.URLOHS}/InsertBilling";
				//serializa la petición
				var stringPayload = await Task.Run(() => JsonConvert.SerializeObject(request));
				var httpContent = new StringContent(stringPayload, System.Text.Encoding.UTF8, "application/json"); //serializacion
																												//posted a la red
				var res = await httpClient.PostAsync(url, httpContent);//aguardando la respuesta

				var jsonString = await res.Content.ReadAsStringAsync();

				// This contact lookup runs after the insert has been posted. If its reply lacks
				// getContactResult, the null access throws into the catch, which shows the error
				// alert instead of either insert result.
				var response = await httpClient.GetAsync($"{SoapServices.URL }/Contacts/Get/{Guid.NewGuid()}/{ SoapServices.ValidationCode }");
				//formatea la respuesta
				var responseBody = await response.Content.ReadAsStringAsync();
				//convierte el XML a JSON
				var documentXml = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(responseBody);
				var text = JsonConvert.SerializeXmlNode(documentXml);
				JObject jObject = JObject.Parse(text);
				string data = jObject["getContactResult"].ToString();
				// Success rests only on a substring test of the insert reply. For example, a body
				// containing "1200" anywhere navigates to UserProfile, clears IsBusy and shows the
				// success alert; any other body shows the not-inserted alert.
				if (jsonString.Contains("1200"))
				{
					await this.Navigation.PushAsync(new UserProfile());
					viewModel.IsBusy = false;
					await Application.Current.MainPage.DisplayAlert(
						 AppResource.SuccessAlert,
						 AppResource.SuccessBilling,
						 AppResource.Accept);
				}
				else
				{
					success = false;
					viewModel.IsBusy = false;
					await Application.Current.MainPage.DisplayAlert(
						 AppResource.Register,
						 AppResource.BillingNotInserted,
						 AppResource.Accept);
				}

				
			}
			catch (Exception ex)
			{
				// Clears the busy flag so the Save button can reappear, then shows the exception
				// message.
				viewModel.IsBusy = false;
				await Application.Current.MainPage.DisplayAlert("Error!", ex.Message, "Ok");
			}
		}
		bool success = true;
        /// <summary>
        /// Hides all eleven error labels held by the view model, so viewModel must already be set.
        /// </summary>
        void SetErrorLabelsIsVisible()
		{
			viewModel.BillingRequest_RfcTypeError.IsVisible = false;
			viewModel.BillingRequest_NameError.IsVisible = false;
			viewModel.BillingRequest_BusinessNameError.IsVisible = false;
			viewModel.BillingRequest_RfcError.IsVisible = false;
			viewModel.BillingRequest_EmailError.IsVisible = false;
			viewModel.BillingRequest_StreetError.IsVisible = false;
			viewModel.BillingRequest_ExteriorNumberError.IsVisible = false;
			viewModel.BillingRequest_SuburbError.IsVisible = false;
			viewModel.BillingRequest_ZipCodeError.IsVisible = false;
			viewModel.BillingRequest_StateError.IsVisible = false;
			viewModel.BillingRequest_CityError.IsVisible = false;
		}
        /// <summary>
        /// Pushes UserProfile onto the navigation stack without awaiting it.
        /// </summary>
        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
			this.Navigation.PushAsync(new UserProfile());
		}
    }
}
