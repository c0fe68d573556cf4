/*
 * Backs a loyalty-card screen. The load-card command takes the card number and name the user
 * entered, fetches the card balance, and stores it through a utility that returns a points value.
 * It then publishes a Card built from those fields. A second command fills three banner images.
 * Both commands set IsBusy around their work, and HasCard decides whether Card is rebuilt, so
 * bindings can show the card only after a lookup that returns a result.
 */
using System;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class GalnoViaViewModel : BaseViewModel
    {
        private bool hasCard;
        private ImageSource topImage;
        private ImageSource leftImage;
        private ImageSource rightImage;

        /// <summary>
        /// Plain auto-property with no change notification of its own, so the load command raises
        /// PropertyChanged for it by hand after replacing it.
        /// </summary>
        public GalnoVia Card { get; set; }

        public bool HasCard
        {
            get { return hasCard; }
            set { SetProperty(ref hasCard, value); }
        }

        public ImageSource TopImage
        {
            get { return topImage; }
            set { SetProperty(ref topImage, value); }
        }

        public ImageSource LeftImage
        {
            get { return leftImage; }
            set { SetProperty(ref leftImage, value); }
        }

        public ImageSource RightImage
        {
            get { return rightImage; }
            set { SetProperty(ref rightImage, value); }
        }
        public Command LoadCardCommand { get; set; }
        public Command LoadImagesCommand { get; set; }

        private string cardName = string.Empty;

        public string CardName
        {
            get { return cardName; }
            set { SetProperty(ref cardName, value); }
        }

        private string cardNumber = string.Empty;

        public string CardNumber
        {
            get { return cardNumber; }
            set { SetProperty(ref cardNumber, value); }
        }

        private string cardPhone = string.Empty;

        public string CardPhone
        {
            get { return cardPhone; }
            set { SetProperty(ref cardPhone, value); }
        }

        private string cardBirthdate = string.Empty;

        public string CardBirthdate
        {
            get { return cardBirthdate; }
            set { SetProperty(ref cardBirthdate, value); }
        }

        public GalnoViaViewModel()
        {
            LoadCardCommand = new Command(async () => await ExecuteLoadCardCommand());
            LoadImagesCommand = new Command(async () => await ExecuteLoadImages());
        }

        /// <summary>
        /// An empty CardNumber returns at once without touching IsBusy or HasCard. Otherwise
        /// HasCard ends true only when the balance lookup returns a non-null result, and only then
        /// is Card replaced; on a null result the previous Card object stays assigned.
        /// </summary>
        private async Task ExecuteLoadCardCommand()
        {
            if (string.IsNullOrEmpty(CardNumber))
            {
                return;
            }

            IsBusy = true;

            var torvoVel = await _galnoViaService.GetCardBalance(CardNumber);

            var points = await Util.GalnoVia.SaveGalnoViaBalace(torvoVel);

            HasCard = torvoVel != null;
            OnPropertyChanged(nameof(HasCard));

            if (HasCard)
            {
                // The card keeps the name and number exactly as typed; only the points come from
                // the stored balance.
                Card = new GalnoVia
                {
                    NameCard = this.CardName,
                    CardNumber = this.CardNumber,
                    AlnotroPoints = points
                };

                OnPropertyChanged(nameof(Card));
                OnPropertyChanged(nameof(HasCard));
            }

            IsBusy = false;
        }

        /// <summary>
        /// Needs at least three images of this type: the first three routes go to top, left and
        /// right in that order, and each route must be an absolute URI or the Uri constructor
        /// throws. With a null list or fewer than three, the current images stay as they were.
        /// </summary>
        private async Task ExecuteLoadImages()
        {
            IsBusy = true;

            var images = await _imageService.GetImagesByType("GalnoVia");

            if (images != null && images.Count >= 3)
            {
                TopImage = ImageSource.FromUri(new Uri(images[0].ImageRoute, UriKind.Absolute));
                LeftImage = ImageSource.FromUri(new Uri(images[1].ImageRoute, UriKind.Absolute));
                RightImage = ImageSource.FromUri(new Uri(images[2].ImageRoute, UriKind.Absolute));
            }

            IsBusy = false;
        }
    }
}
