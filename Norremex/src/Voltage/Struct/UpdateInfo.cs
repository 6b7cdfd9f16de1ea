/*
 * Holds update progress for binding: a text flag, an UpdateState, a status text and a percentage.
 * Each setter stores the value and raises PropertyChanged with its name whenever a handler is
 * attached. The constructor sets the defaults on the fields directly, so it raises nothing. Clear
 * restores the same defaults through the properties and raises one notice per property.
 */
using System.ComponentModel;
using System.Windows;

namespace Norremex.Voltage.Struct
{
    /*******************************************************************/
    /*****                        UpdateInfo                       *****/
    /*** FirmwareUpdate 진행 중인 정보를 담는 구조체                 ***/
    /*** UI Data Binding을 위해 INotifyPropertyChanged 인터페이스 상속 ***/
    /*******************************************************************/
    public class UpdateInfo : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler change;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { change += value; }
            remove { change -= value; }
        }

        /// <summary>
        /// Neither the constructor nor Clear sets this field, so it starts null and keeps its last
        /// value after Clear.
        /// </summary>
        private string onUpdating;
        public string OnUpdating
        {
            get { return onUpdating; }
            set
            {
                onUpdating = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("OnUpdating"));
            }
        }
        private UpdateState updateState;
        public UpdateState UpdateState
        {
            get { return updateState; }
            set
            {
                updateState = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("UpdateState"));
            }
        }

        private string stateText;
        public string StateText
        {
            get { return stateText; }
            set
            {
                stateText = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("StateText"));
            }
        }
        private int statePercent;
        public int StatePercent
        {
            get { return statePercent; }
            set
            {
                statePercent = value;
                if (change != null)
                    change(this, new PropertyChangedEventArgs("StatePercent"));
            }
        }

        public UpdateInfo()
        {
            updateState = UpdateState.Init;
            stateText = "";
            statePercent = 0;
        }

        public void Clear()
        {
            // Raises three notices in turn, for UpdateState, StateText and StatePercent; a
            // listener reacting to the first may still see the old text and percent.
            UpdateState = UpdateState.Init;
            StateText = "";
            StatePercent = 0;
        }
    }
}
