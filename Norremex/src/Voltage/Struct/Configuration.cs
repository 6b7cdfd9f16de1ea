/*
 * Holds UI state shared through bindings: a connection flag, a selected page number, and the
 * visibility of an additional frame and three status panels. Each property setter stores the value
 * and then raises PropertyChanged with that property's name if any handler is attached, even when
 * the value is unchanged. Handlers are added and removed through explicit accessors on a private
 * delegate. All four visibilities start Collapsed, one from a field initializer and three from the
 * constructor.
 */
using System.ComponentModel;
using System.Windows;

namespace Norremex.Voltage.Struct
{
    /*********************************************************************/
    /******              Configuration Setting Infomation           ******/
    /*** Configuration UI의 현재 상태를 표시하요, Window.Binding을 위한 ***/
    /*** INotifyPropertyChanged interface 상속                         ***/
    /*********************************************************************/
    class Configuration : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for PropertyChanged; it is null until a handler is added, which is why
        /// every setter checks it before invoking.
        /// </summary>
        private PropertyChangedEventHandler change;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { change += value; }
            remove { change -= value; }
        }

        private bool onConnected;
        public bool OnConnected
        {
            set
            {
                onConnected = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("OnConnected"));
            }
            get { return onConnected; }
        }
        private float _SelectedPageNo;
        public float SelectedPageNo
        {
            get { return _SelectedPageNo; }
            set
            {
                _SelectedPageNo = value;

                if (change != null)
                    change(this, new PropertyChangedEventArgs("SelectedPageNo"));
            }
        }


        private Visibility additionalFrameVisibility = Visibility.Collapsed;
        public Visibility AdditionalFrameVisibility
        {
            get
            {
                return additionalFrameVisibility;
            }
            set
            {
                this.additionalFrameVisibility = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("AdditionalFrameVisibility"));
            }
        }

        public Visibility SearchingPanelVisibility
        {
            get
            {
                return searchingPanelVisibility;
            }
            set
            {
                this.searchingPanelVisibility = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("SearchingPanelVisibility"));
            }
        }
        public Visibility NeedUpdatePanelVisibility
        {
            get
            {
                return needUpdatePanelVisibility;
            }
            set
            {
                needUpdatePanelVisibility = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("NeedUpdatePanelVisibility"));
            }
        }
        public Visibility UpdatingPanelVisibility
        {
            get
            {
                return updatingPanelVisibility;
            }
            set
            {
                updatingPanelVisibility = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("UpdatingPanelVisibility"));
            }
        }

        /// <summary>
        /// These backing fields are public, so writing them directly changes the value without
        /// raising PropertyChanged, and bound targets are not refreshed.
        /// </summary>
        public Visibility searchingPanelVisibility;
        public Visibility needUpdatePanelVisibility;
        public Visibility updatingPanelVisibility;

        /// <summary>
        /// Constructor of Configuration
        /// </summary>
        public Configuration()
        {
            // Only the three panel fields need setting here: additionalFrameVisibility already
            // starts Collapsed from its initializer, and onConnected and _SelectedPageNo keep
            // their defaults of false and 0.
            this.searchingPanelVisibility = Visibility.Collapsed;
            this.needUpdatePanelVisibility = Visibility.Collapsed;
            this.updatingPanelVisibility = Visibility.Collapsed;
        }
    }
}
