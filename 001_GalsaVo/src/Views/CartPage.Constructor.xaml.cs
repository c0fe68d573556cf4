/*
 * Builds the cart page around a view model made from the constructor's integer. Each time the page
 * appears, it refreshes that view model's products and then records an analytics event with their
 * count.
 */
using GalsaVo.Model;
using Microsoft.AppCenter.Analytics;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.ExternalMaps;
using GalsaVo.Util;
using Plugin.Media;
using Plugin.Media.Abstractions;
using GalsaVo.ViewModel;
using GalsaVo.Services;
using System.Collections.Generic;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : ContentPage
    {
        CartViewModel _viewModel;
        public CartPage(int i)
        {

          
            InitializeComponent();

            // The page passes the integer straight to the view model and never reads it itself.
            _viewModel = new CartViewModel(i);
            BindingContext = _viewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnDisappearing();

            // The refresh is awaited, so the count below comes from the updated list.
            await _viewModel.UpdateAllProductsItems();

            // If Products is null, the count entry is null.
            var analyticsDictionary = new Dictionary<string, string>
                    {
                        { "products", _viewModel.Products?.Count.ToString()}
                    };

            Analytics.TrackEvent("CartPage", analyticsDictionary);


        }


    }




    }
