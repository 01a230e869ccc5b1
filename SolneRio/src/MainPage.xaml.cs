/*
 * Binds the main page to the shared App.ViewModel, starts the first load when the page loads, and
 * turns a pick in any tagged post list into navigation to DetailsPage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace SolneRio
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
            DataContext = App.ViewModel;
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadData sets IsDataLoaded as soon as its requests start, so a later Loaded does not
            // request the posts again.
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
        }

        /// <summary>
        /// Opens the picked post; the list's Tag names it as the source DetailsPage reads.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox list = (ListBox)sender;
            if (list.SelectedIndex == -1)
            {
                return;
            }
            NavigationService.Navigate(new Uri("/DetailsPage.xaml?selectedItem=" + list.SelectedIndex + "&source=" + list.Tag, UriKind.Relative));
            // Clearing the selection lets the same post be picked again after returning; the
            // SelectionChanged this raises stops at the -1 check.
            list.SelectedIndex = -1;
        }
    }
}
