/*
 * Base for the view models, implementing INotifyPropertyChanged. SetProperty raises a change only
 * when the value differs, while several of the built-in properties raise on every assignment.
 * IsBusy and VisibleLoad both set IsShellVisible to the opposite of their value, so whichever is
 * set last wins. VisibleContent is the inverse of VisibleLoad. Setting Title also chooses
 * TitlePadding from the title's length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private Thickness _titlePadding;
        public Thickness TitlePadding
        {
            get => _titlePadding;
            set
            {
                _titlePadding = value;
                OnPropertyChanged();
            }
        }
        bool _isShellVisible = true;

        public bool IsShellVisible
        {
            get => _isShellVisible;
            set
            {
                _isShellVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isBusy;
        public bool IsBusy 
        { 
            get => isBusy;
            set 
            {
                // IsShellVisible is set before the field is stored; its own setter already raises,
                // so IsShellVisible is announced twice.
                IsShellVisible = !value;
                isBusy = value;
                OnPropertyChanged(nameof(IsShellVisible));
                OnPropertyChanged(nameof(IsBusy));
            } 
        }

        private bool isVisibleLoad;
        public bool VisibleLoad 
        { 
            get => isVisibleLoad;
            set 
            { 
                // Notifications are raised only on a real change. VisibleContent has no setter, so
                // it is announced here because it is computed from isVisibleLoad.
                if (isVisibleLoad != value)
                {
                    isVisibleLoad = value;
                    IsShellVisible = !value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(VisibleContent));
                    OnPropertyChanged(nameof(IsShellVisible));
                } 
            } 
        }

        private string loadingMessage;
        public string LoadingMessage
        {
            get => loadingMessage;
            set
            {
                if (loadingMessage != value)
                {
                    loadingMessage = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool VisibleContent
        {
            get => !isVisibleLoad;
        }

        private string title = string.Empty;
        public string Title
        {
            get => title;
            set 
            { 
                title = value; 
                // Padding depends on character count: 16 to 22 characters give a left value of
                // -20, 23 or more give 0, and 1 to 15 give -30. For example, "TODAY FOOTBALL" (14
                // characters) gets -30. A null or empty title keeps the previous padding.
                if (title != null && title.Any())
                {
                    if (title.Count() > 15 && title.Count() < 23)
                    {
                        TitlePadding = new Thickness(-20, 0, 0, 0);
                    }
                    else if (title.Count() > 22)
                    {
                        TitlePadding = new Thickness(0, 0, 0, 0);
                    }
                    else
                    {
                        TitlePadding = new Thickness(-30, 0, 0, 0);
                    }
                }
                OnPropertyChanged();
            }
        }

        private bool visibleListContent;
        public bool VisibleListContent
        {
            get => visibleListContent;
            set 
            {
                visibleListContent = value;
                OnPropertyChanged();
            }
        }

        private bool isEmptySource;
        public bool IsEmptySource 
        { 
            get => isEmptySource; 
            set 
            { 
                isEmptySource = value;
                // VisibleListContent is always the inverse of the last IsEmptySource value
                // assigned.
                VisibleListContent = !isEmptySource;
                OnPropertyChanged();
            } 
        }

        /// <summary>
        /// Returns false and raises nothing when EqualityComparer&lt;T&gt;.Default reports the
        /// values equal. Otherwise it stores the value, runs onChanged before the PropertyChanged
        /// notification, and returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a null reference.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
