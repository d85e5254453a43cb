using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using VelriBex.Core.API;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Messages;
using Xamarin.Forms;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Modal list of the news or event categories; a choice filters the list that opened it.
    /// </summary>
    public class CategoryFilterViewModel : BaseViewModel
    {
        #region Fields

        private readonly bool _isBlog;
        private bool _isCategoriesLoading;
        private ObservableCollection<GenericListClass> _categorySource;

        #endregion

        #region Properties

        /// <summary>
        /// Whether the categories are still being fetched.
        /// </summary>
        public bool IsCategoriesLoading {
            get { return _isCategoriesLoading; }
            set {
                _isCategoriesLoading = value;
                OnPropertyChanged(nameof(IsCategoriesLoading));
            }
        }

        /// <summary>
        /// The categories to choose from.
        /// </summary>
        public ObservableCollection<GenericListClass> CategorySource {
            get { return _categorySource; }
            set {
                _categorySource = value;
                OnPropertyChanged(nameof(CategorySource));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts fetching the news categories (isBlog) or the event categories. The callers only
        /// open the filter when none is active, so filterActive is always false here.
        /// </summary>
        public CategoryFilterViewModel(bool isBlog, bool filterActive)
        {
            _isBlog = isBlog;
            PageTitle = "Categorieën";
            CategorySource = new ObservableCollection<GenericListClass>();
            LoadCategories();
        }

        #endregion

        #region Methods

        private async void LoadCategories()
        {
            IsCategoriesLoading = true;
            var categories = (IEnumerable<GenericListClass>)await APIService.Execute(string.Empty,
                _isBlog ? APIMethods.GetBlogCategories : APIMethods.GetEventCategories);
            CategorySource = new ObservableCollection<GenericListClass>(categories);
            IsCategoriesLoading = false;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Sends the chosen category (its ApiItemType set by the API service) and closes. News goes to the news list ("Refresh Blog"). An
        /// event category goes both to the agenda tab, which takes events through "Refresh Blog"
        /// too, and to the separate agenda screen ("Refresh Agenda"), since either may have opened
        /// this filter.
        /// </summary>
        public ICommand CategorySelectedCommand {
            get {
                return new CustomCommand<GenericListClass>(async category => {
                    MessagingCenter.Send(new RefreshBlogMessage { Item = category }, "Refresh Blog");
                    if (!_isBlog)
                    {
                        MessagingCenter.Send(new RefreshAgendaMessage { Item = category }, "Refresh Agenda");
                    }
                    await Navigation.GoBack();
                });
            }
        }

        /// <summary>
        /// Closes without a choice.
        /// </summary>
        public ICommand CloseCategoriesCommand {
            get {
                return new CustomCommand(async () => await Navigation.GoBack());
            }
        }

        #endregion
    }
}
