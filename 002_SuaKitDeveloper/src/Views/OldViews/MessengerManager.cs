/*
 * Holds the message payload classes that view models pass to each other through the MVVM Light
 * messenger. It also holds a process-wide registry of view models whose Messenger.Default
 * subscriptions can later be removed in one call. Callers add view models with Register and later
 * call one of the Unregister overloads. Each payload class pairs a kind (a name string or an enum
 * value) with an untyped Value that receivers must cast. None of the payload types validate or
 * copy what they are given.
 */
using GalaSoft.MvvmLight.Messaging;
using DalmeDor.Model;
using DalmeDor.Model.ProjectData;
using System.Collections.Generic;
using System.Windows;

namespace CyteVel.Views.OldViews
{
    /// <summary>
    /// Singleton registry of view models. The subscriptions themselves live in Messenger.Default;
    /// this class only records objects and removes their subscriptions.
    /// </summary>
    public class MessengerManager
    {
        #region Singleton
        /// <summary>
        /// Set by the static constructor, so Instance is non-null on first use unless SetInstance
        /// later replaces it with null.
        /// </summary>
        private static MessengerManager _instance;
        public static MessengerManager Instance
        {
            get { return _instance; }
        }

        static MessengerManager()
        {
            _instance = new MessengerManager();
        }

        /// <summary>
        /// Replaces the shared instance for every later reader of Instance. View models recorded on
        /// the old instance are not carried over, so they can no longer be unregistered through
        /// Instance.
        /// </summary>
        public static void SetInstance(MessengerManager instance)
        {
            _instance = instance;
        }
        #endregion

        #region Public Property
        /// <summary>
        /// Register appends without a duplicate check, so the same view model can appear here more
        /// than once.
        /// </summary>
        public List<object> MessengerList { get; set; }
        #endregion

        public MessengerManager()
        {
            this.MessengerList = new List<object>();
        }

        #region Methods
        /// <summary>
        /// Only records the view model and subscribes it to nothing. Subscriptions must be made on
        /// Messenger.Default separately for the Unregister calls to have any effect.
        /// </summary>
        public void Register(object viewModel)
        {
            this.MessengerList.Add(viewModel);
        }

        /// <summary>
        /// Removes every recorded view model from all its messages on Messenger.Default.
        /// MessengerList keeps its entries, so a repeated call unregisters the same objects again.
        /// </summary>
        public void Unregister()
        {
            foreach (var viewModel in this.MessengerList)
            {
                Messenger.Default.Unregister(viewModel);
            }
        }

        /// <summary>
        /// Acts only if an equal entry is in MessengerList, so an object never passed to Register
        /// stays subscribed. The match uses Equals, but the argument rather than the stored entry
        /// goes to the messenger, and the entry stays in the list.
        /// </summary>
        public void Unregister(object viewModel)
        {
            foreach (var i in this.MessengerList)
            {
                if (i.Equals(viewModel))
                {
                    Messenger.Default.Unregister(viewModel);
                    // Stops at the first match, so duplicate entries still lead to a single
                    // Unregister call.
                    break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Generic payload in which Name tells the receiver what the message means and Value carries
    /// the data as object. Several subclasses below add no members; MVVM Light routes messages by
    /// their type, so each subclass acts as a separate channel.
    /// </summary>
    public class MessageModel
    {
        #region Property
        private string _name = "";
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion

        #region Constructor
        public MessageModel(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }
        #endregion
    }

    /// <summary>
    /// Carries a single language code, stored exactly as passed, null included.
    /// </summary>
    public class LanguageMessageModel
    {
        #region Property
        private string _langCode = "";
        public string LangCode
        {
            get { return _langCode; }
            set { _langCode = value; }
        }
        #endregion

        #region Constructor
        public LanguageMessageModel(string langCode)
        {
            this.LangCode = langCode;
        }
        #endregion
    }

    /// <summary>
    /// Announces images added under one input type. AddedImages is untyped, so the receiver must
    /// know which concrete collection it holds.
    /// </summary>
    public class ImageInsertedMessegeModel
    {
        public InputImageType ImageType { get; set; }
        public object AddedImages { get; set; }

        public ImageInsertedMessegeModel(InputImageType imageType, object addedImages)
        {
            this.ImageType = imageType;
            this.AddedImages = addedImages;
        }
    }

    /// <summary>
    /// Carries the outcome of an image copy step: grouped image models, plus the paths that were
    /// copied and the paths that already existed. All three lists are stored by reference, so later
    /// changes by the sender are seen by the receiver.
    /// </summary>
    public class ImageProgressWindowClosedMessageModel
    {
        public InputImageType ImageType { get; set; }
        public List<List<ImageModel>> ImageGroupList { get; set; }
        public List<string> CopiedFiles { get; set; }
        public List<string> ExistFiles { get; set; }

        /// <summary>
        /// The standardFiles argument becomes ImageGroupList; it is the same list under a different
        /// name.
        /// </summary>
        public ImageProgressWindowClosedMessageModel(InputImageType imageType, List<List<ImageModel>> standardFiles, List<string> copiedFiles, List<string> existFiles)
        {
            this.ImageType = imageType;
            this.ImageGroupList = standardFiles;
            this.CopiedFiles = copiedFiles;
            this.ExistFiles = existFiles;
        }
    }

    public class ImageMessageModel : MessageModel
    {
        public ImageMessageModel(string name, object value) : base(name, value)
        {
        }
    }

    /// <summary>
    /// Keyed by a FilterMessageType enum rather than a name string; the enum tells the receiver how
    /// to read Value.
    /// </summary>
    public class FilterMessageModel
    {
        public FilterMessageType FilterMessageType { get; set; }

        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public FilterMessageModel(FilterMessageType filterMessageType, object value)
        {
            this.FilterMessageType = filterMessageType;
            this.Value = value;
        }
    }

    public class ClassMessageModel : MessageModel
    {
        public ClassMessageModel(string name, object value) : base(name, value)
        {
        }
    }

    public class LabelMessageModel : MessageModel
    {
        public LabelMessageModel(string name, object value) : base(name, value)
        {
        }
    }

    public class PixelWiseMessageModel : MessageModel
    {
        public PixelWiseMessageModel(string name, object value) : base(name, value)
        {
        }
    }

    // tab visibility message model
    public class TabMessageModel
    {
        /// <summary>
        /// The enum chooses the action and Value carries its argument untyped. The Train, Test,
        /// BaseTab, TestTab and TrainTab payloads below follow the same pattern, each with its own
        /// enum type, so receivers subscribe to each one separately.
        /// </summary>
        private TabMessageType _messageType;
        public TabMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public TabMessageModel(TabMessageType messageType, object value)
        {
            this.MessageType = messageType;
            this.Value = value;
        }
    }

    // train message model
    public class TrainMessageModel
    {
        private TrainMessageType _messageType;
        public TrainMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public TrainMessageModel(TrainMessageType messageType, object value)
        {
            this.MessageType = messageType;
            this.Value = value;
        }
    }

    // test message model
    public class TestMessageModel
    {
        private TestMessageType _messageType;
        public TestMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public TestMessageModel(TestMessageType messageType, object value)
        {
            this.MessageType = messageType;
            this.Value = value;
        }
    }

    // base tab message model
    public class BaseTabMessageModel
    {
        private BaseTabMessageType _messageType;
        public BaseTabMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public BaseTabMessageModel(BaseTabMessageType messageType, object value)
        {
            this.MessageType = messageType;
            this.Value = value;
        }
    }

    // test tab message model
    public class TestTabMessageModel
    {
        private TestTabMessageType _messageType;
        public TestTabMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public TestTabMessageModel(TestTabMessageType messageType, object value)
        {
            this.MessageType = messageType;
            this.Value = value;
        }
    }

    // train tab message model
    public class TrainTabMessageModel
    {
        private TrainTabMessageType _messageType;
        public TrainTabMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        private object _value = "";
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public TrainTabMessageModel(TrainTabMessageType messageType, object value)
        {
            this.MessageType = messageType;
            this.Value = value;
        }
    }

    /// <summary>
    /// Carries the total image count and the train, validation and test counts. The values are
    /// stored as given, with no check that the three splits add up to the total.
    /// </summary>
    public class ImageCountMessageModel
    {
        private int _totalCnt;
        private int _trainCnt;
        private int _validationCnt;
        private int _testCnt;

        public int TotalCnt { get { return _totalCnt; } set { _totalCnt = value; } }
        public int TrainCnt { get { return _trainCnt; } set { _trainCnt = value; } }
        public int ValidationCnt { get { return _validationCnt; } set { _validationCnt = value; } }
        public int TestCnt { get { return _testCnt; } set { _testCnt = value; } }

        public ImageCountMessageModel(int totalCnt, int trainCnt, int validationCnt, int testCnt)
        {
            this.TotalCnt = totalCnt;
            this.TrainCnt = trainCnt;
            this.ValidationCnt = validationCnt;
            this.TestCnt = testCnt;
        }
    }
}
