/*
 * Declares a long set of private static ImageList fields, one per icon name, with no initializers,
 * properties or methods alongside them. No code in this declaration reads or assigns any of them.
 * Because the class is static, each field holds a single value for the whole application domain,
 * seen by every caller. Because the fields are private, any declaration of the same partial class
 * can read and set them, but code outside the class cannot. Until something assigns a field, it
 * holds ImageList's default value.
 */
namespace RenriVel
{
    using RenriVel.Common.UI.ImageList;

    public static partial class MultiResImageResources
    {
        /// <summary>
        /// The using directive has no '=', so it is a namespace import and
        /// RenriVel.Common.UI.ImageList must be a namespace. The type ImageList used by every field
        /// here is found through that import. If a type named ImageList were ever declared directly
        /// in namespace RenriVel, it would be found first, and it would silently become the type of
        /// all these fields.
        /// </summary>
        private static ImageList _agendaBoth;
        private static ImageList _agendaForward;
        private static ImageList _agendaMail;
        private static ImageList _agendaNoDay;
        private static ImageList _agendaReply;
        private static ImageList _agendaUnread;
        /// <summary>
        /// _agenda and the six _agenda-prefixed fields above it are separate slots that share no
        /// storage. Assigning _agenda leaves _agendaBoth, _agendaReply and the rest at their own
        /// values, so every variant has to be set on its own.
        /// </summary>
        private static ImageList _agenda;
        private static ImageList _attachmentHistory;
        /// <summary>
        /// _attachment and _attachment_small, declared further down, are unrelated as far as the
        /// language is concerned. A naming suffix creates no link, so setting one never fills the
        /// other.
        /// </summary>
        private static ImageList _attachment;
        private static ImageList _bold;
        private static ImageList _businessCard;
        private static ImageList _centerAlign;
        private static ImageList _clear;
        private static ImageList _communicationHistory;
        private static ImageList _company;
        private static ImageList _copyFormat;
        private static ImageList _copy;
        private static ImageList _customize;
        private static ImageList _customView;
        private static ImageList _cut;
        private static ImageList _day;
        private static ImageList _distributionList;
        private static ImageList _down;
        private static ImageList _encrypt;
        private static ImageList _flag;
        /// <summary>
        /// Colour suffixes such as _gray, _black, _red and _green only mark distinct fields. _flag,
        /// _flag_gray and _flag_black are three independent references, and each can be assigned,
        /// replaced or left unset without touching the others.
        /// </summary>
        private static ImageList _flag_gray;
        private static ImageList _font;
        private static ImageList _forward;
        private static ImageList _hidePast;
        private static ImageList _importance;
        private static ImageList _indent;
        private static ImageList _info;
        private static ImageList _italic;
        private static ImageList _justify;
        private static ImageList _leftAlign;
        private static ImageList _link;
        /// <summary>
        /// _list, _list2 and the eight _list-prefixed style fields are all separate. A shared
        /// prefix has no effect on lookup or storage.
        /// </summary>
        private static ImageList _list;
        private static ImageList _mCP;
        private static ImageList _mail;
        private static ImageList _marked;
        private static ImageList _mark;
        private static ImageList _month;
        private static ImageList _new;
        private static ImageList _next;
        private static ImageList _numberedList;
        private static ImageList _outdent;
        private static ImageList _paste;
        private static ImageList _picture;
        private static ImageList _previous;
        private static ImageList _redo;
        private static ImageList _refresh;
        private static ImageList _replyAll;
        private static ImageList _reply;
        private static ImageList _rightAlign;
        private static ImageList _signature;
        private static ImageList _sign;
        private static ImageList _smile;
        private static ImageList _symbol;
        private static ImageList _table;
        private static ImageList _task;
        private static ImageList _timeZone;
        private static ImageList _trash;
        private static ImageList _underline;
        private static ImageList _undo;
        private static ImageList _up;
        private static ImageList _week;
        private static ImageList _workWeek;
        private static ImageList _warning;
        private static ImageList _chat;
        private static ImageList _star;
        private static ImageList _details;
        private static ImageList _zoomIn;
        private static ImageList _open;
        private static ImageList _save;
        private static ImageList _translate;
        private static ImageList _fBArrow;
        private static ImageList _fBHome;
        private static ImageList _replyConv;
        private static ImageList _dismiss;
        private static ImageList _snooze;
        private static ImageList _receiptDelivery;
        private static ImageList _receiptRead;
        private static ImageList _quicktext;
        private static ImageList _completed;
        private static ImageList _inProgress;
        private static ImageList _tentative;
        private static ImageList _repeat;
        private static ImageList _cross_red;
        private static ImageList _archive;
        private static ImageList _copyToFolder;
        private static ImageList _createEvent;
        private static ImageList _createTask;
        private static ImageList _errorOutline;
        private static ImageList _junk;
        private static ImageList _messageCount;
        private static ImageList _moveToFolder;
        private static ImageList _print;
        private static ImageList _read;
        private static ImageList _unread;
        private static ImageList _forwardAsAttachment;
        private static ImageList _forwardAsOriginal;
        private static ImageList _moveToInbox;
        private static ImageList _openFile;
        private static ImageList _failed;
        private static ImageList _ok;
        private static ImageList _unknown;
        private static ImageList _tick;
        private static ImageList _birthday;
        private static ImageList _formTouch;
        private static ImageList _spellcheck;
        private static ImageList _spellcheckAddItem;
        private static ImageList _spellcheckIgnore;
        private static ImageList _spellcheckIgnoreAll;
        private static ImageList _spellcheckReplace;
        private static ImageList _spellcheckReplaceAll;
        private static ImageList _messageFormat;
        private static ImageList _style;
        private static ImageList _password;
        /// <summary>
        /// The fields are not readonly. Any code in the class can reassign any of them at any time,
        /// and a later assignment replaces the value for every reader from then on.
        /// </summary>
        private static ImageList _listCircle;
        private static ImageList _listDisc;
        private static ImageList _listSquare;
        private static ImageList _listDecimal;
        private static ImageList _listLowerLatin;
        private static ImageList _listLowerRoman;
        private static ImageList _listUpperLatin;
        private static ImageList _listUpperRoman;
        private static ImageList _leftToRight;
        private static ImageList _rightToLeft;
        private static ImageList _folder;
        private static ImageList _folderDraft;
        private static ImageList _folderInbox;
        private static ImageList _folderJunk;
        private static ImageList _folderOutbox;
        private static ImageList _folderUnread;
        /// <summary>
        /// Fields with the _small suffix sit apart from their unsuffixed counterparts in the
        /// declaration list. Declaration order has no effect here, because none of these fields has
        /// an initializer.
        /// </summary>
        private static ImageList _attachment_small;
        private static ImageList _encrypt_small;
        private static ImageList _location;
        private static ImageList _location_small;
        private static ImageList _clock;
        private static ImageList _reminder;
        /// <summary>
        /// _repeatOverridden_small is declared here, well before _repeatOverridden near the end.
        /// Moving either one changes nothing as long as neither has an initializer. If initializers
        /// are added, C# runs those within one declaration in textual order. Their order across
        /// separate declarations of a partial class is not specified, so an initializer must not
        /// depend on a field initialized in another declaration.
        /// </summary>
        private static ImageList _repeatOverridden_small;
        private static ImageList _repeat_small;
        private static ImageList _flag2Cross;
        private static ImageList _cards;
        /// <summary>
        /// _list2 is an ordinary identifier. The trailing digit gives it no ordering or relation to
        /// _list.
        /// </summary>
        private static ImageList _list2;
        private static ImageList _error_red;
        private static ImageList _mailIncoming;
        private static ImageList _mailOutgoing;
        private static ImageList _note;
        private static ImageList _offline;
        private static ImageList _badge;
        private static ImageList _widgets;
        private static ImageList _dontSaveKey;
        private static ImageList _dontSharePublicKey;
        private static ImageList _encryption;
        private static ImageList _keypair;
        private static ImageList _savePublicKey;
        private static ImageList _sharePublicKey;
        private static ImageList _userOutline_small;
        private static ImageList _userOutline;
        private static ImageList _edit;
        private static ImageList _move;
        private static ImageList _phoneOutline;
        private static ImageList _watchFilled;
        private static ImageList _addTag;
        private static ImageList _mark_gray;
        private static ImageList _keybook;
        private static ImageList _colorPicker;
        private static ImageList _oneDrive;
        private static ImageList _googleDrive;
        private static ImageList _nextCloud;
        private static ImageList _ownCloud;
        private static ImageList _dropbox;
        private static ImageList _zoomOnlineMeetingProviderIcon;
        private static ImageList _onlineMeeting;
        private static ImageList _mSTeamsIcon;
        private static ImageList _spellcheckLanguage;
        private static ImageList _googleMeet;
        private static ImageList _iceWarpFileSync;
        private static ImageList _iceWarpOnlineMeeting;
        /// <summary>
        /// A suffix such as _transparent is part of the identifier only. Code must refer to
        /// _qRCode_transparent by its exact name.
        /// </summary>
        private static ImageList _qRCode_transparent;
        private static ImageList _webex;
        private static ImageList _goToMeeting;
        private static ImageList _brightState;
        private static ImageList _nightState;
        private static ImageList _keysOpenPGPOrg;
        private static ImageList _taskInProgress;
        private static ImageList _taskOverdue;
        private static ImageList _taskUpcoming;
        private static ImageList _trackingPixel;
        private static ImageList _server;
        private static ImageList _meetn;
        private static ImageList _advancedSearch;
        private static ImageList _publicKey;
        private static ImageList _privatePublicKey;
        private static ImageList _export;
        private static ImageList _import;
        private static ImageList _resend;
        private static ImageList _labelImportant;
        private static ImageList _playOutlined;
        private static ImageList _snoozeAll;
        private static ImageList _dismissAll;
        private static ImageList _selectAll;
        private static ImageList _unselectAll;
        private static ImageList _tagOutline;
        private static ImageList _accountPolicies;
        private static ImageList _backup;
        private static ImageList _confirmation;
        private static ImageList _general;
        private static ImageList _layout;
        private static ImageList _logging;
        private static ImageList _storage;
        private static ImageList _themes;
        private static ImageList _toolbar;
        private static ImageList _privacyPolicy;
        private static ImageList _watchOutline;
        private static ImageList _appearance;
        private static ImageList _smarterMail;
        private static ImageList _duplicate;
        private static ImageList _weather;
        private static ImageList _leitzCloud;
        private static ImageList _vboxxCloud;
        private static ImageList _nextcloudTalk;
        private static ImageList _quickAction;
        private static ImageList _template;
        private static ImageList _aI;
        private static ImageList _aIAssistant;
        private static ImageList _aIPlan;
        private static ImageList _directMessages;
        private static ImageList _mention;
        private static ImageList _multiConversations;
        private static ImageList _threads;
        private static ImageList _topic;
        private static ImageList _share;
        private static ImageList _leave;
        private static ImageList _strikeout;
        private static ImageList _threadView;
        private static ImageList _shorten;
        private static ImageList _sendLater;
        private static ImageList _rewrite;
        private static ImageList _rephrase;
        private static ImageList _proofread;
        private static ImageList _lengthen;
        private static ImageList _generateText;
        private static ImageList _deletePermanently;
        private static ImageList _trash_small;
        private static ImageList _send;
        private static ImageList _invite;
        private static ImageList _menu;
        private static ImageList _team;
        /// <summary>
        /// _next_black and _previous_black are separate from _next and _previous. Swapping one for
        /// the other in calling code changes which field is read, not the value of either field.
        /// </summary>
        private static ImageList _next_black;
        private static ImageList _previous_black;
        private static ImageList _reminder_small;
        private static ImageList _onlineMeeting_small;
        private static ImageList _categories;
        private static ImageList _addBcc;
        private static ImageList _addCc;
        private static ImageList _multiSelect;
        private static ImageList _watchNotReplied;
        private static ImageList _upcomingEvent;
        private static ImageList _addTo;
        private static ImageList _addReplyTo;
        private static ImageList _swipe;
        private static ImageList _flagOutline;
        private static ImageList _avatar;
        private static ImageList _tick_green;
        private static ImageList _tick_gray;
        private static ImageList _uploading;
        private static ImageList _moveMail;
        private static ImageList _shortcut;
        private static ImageList _addSubject;
        private static ImageList _doubleArrowDown;
        private static ImageList _doubleArrowUp;
        private static ImageList _rules;
        private static ImageList _borderAll;
        private static ImageList _borderBottom;
        private static ImageList _borderInside;
        private static ImageList _borderLeft;
        private static ImageList _borderNone;
        private static ImageList _borderOutside;
        private static ImageList _borderRight;
        private static ImageList _borderTop;
        private static ImageList _alignBottomCenter;
        private static ImageList _alignBottomLeft;
        private static ImageList _alignBottomRight;
        private static ImageList _alignMidCenter;
        private static ImageList _alignMidLeft;
        private static ImageList _alignMidRight;
        private static ImageList _alignTopCenter;
        private static ImageList _alignTopLeft;
        private static ImageList _alignTopRight;
        private static ImageList _aIReply;
        private static ImageList _aIReplyAll;
        /// <summary>
        /// _flag_black and _flagBlack2, declared later, are independent fields. Nothing in this
        /// declaration ties their values together.
        /// </summary>
        private static ImageList _flag_black;
        private static ImageList _accuWeather_black;
        private static ImageList _accuWeather_white;
        private static ImageList _aIDisable;
        private static ImageList _aIEnable;
        private static ImageList _aIUserAction;
        private static ImageList _emSyncLogo;
        private static ImageList _emSyncLocalDesktop;
        private static ImageList _setupAuto;
        private static ImageList _setupBasic;
        private static ImageList _setupCustom;
        private static ImageList _categoriesGoogle;
        private static ImageList _categoriesPrimary;
        private static ImageList _layoutBottom;
        private static ImageList _layoutDetailRight;
        private static ImageList _layoutNoDetail;
        private static ImageList _conversationsDisabled;
        private static ImageList _conversationsEverywhere;
        /// <summary>
        /// The _wizard fields form a third naming tier beside the plain and _dark names. For
        /// example, _layoutBottom, _layoutBottom_wizard and _layoutBottom_wizard_dark are three
        /// distinct slots, and each must be assigned for its own use.
        /// </summary>
        private static ImageList _layoutBottom_wizard;
        private static ImageList _layoutDetailRight_wizard;
        private static ImageList _layoutNoDetail_wizard;
        private static ImageList _conversationsDisabled_wizard;
        private static ImageList _conversationsEverywhere_wizard;
        private static ImageList _clock_small;
        private static ImageList _authorizationRequests;
        private static ImageList _newContact;
        private static ImageList _local;
        private static ImageList _fileTransfer;
        private static ImageList _forward_small;
        private static ImageList _reply_small;
        private static ImageList _arrowsBoth_small;
        private static ImageList _datafiles;
        private static ImageList _mount;
        private static ImageList _unmount;
        private static ImageList _unarchive;
        private static ImageList _tagOutline_small;
        private static ImageList _tag_small;
        private static ImageList _tag;
        private static ImageList _termsOfUse;
        private static ImageList _about;
        private static ImageList _quickLook;
        private static ImageList _variable;
        private static ImageList _placeholder;
        private static ImageList _stop;
        private static ImageList _mergeCells;
        private static ImageList _repeatOverridden;
        private static ImageList _fontIncrease;
        private static ImageList _fontDecrease;
        private static ImageList _kMeet;
        private static ImageList _loading;
        private static ImageList _replyAllFilled;
        private static ImageList _forwardFilled;
        private static ImageList _flagBlack2;
        private static ImageList _aISummaryStar;
        private static ImageList _messageHeader;
        private static ImageList _messageSource;
        private static ImageList _cloud;
        private static ImageList _spotlightAttachment;
        private static ImageList _spotlightDay;
        private static ImageList _spotlightMail;
        private static ImageList _spotlightNote;
        private static ImageList _spotlightTask;
        private static ImageList _spotlightUser;
        private static ImageList _insertBelow;
        private static ImageList _categoriesAuto;
        private static ImageList _categoriesDisabled;
        private static ImageList _privacyConvenience;
        private static ImageList _privacyBalanced;
        private static ImageList _privacyMaximum;
        private static ImageList _wizardSkip;
        private static ImageList _emSyncNew;
        private static ImageList _setupEmSync;
        private static ImageList _pGPImport;
        private static ImageList _pGPCreate;
        /// <summary>
        /// All 28 fields that end in _dark are declared in this contiguous block. None of the code
        /// here picks between a field and its _dark counterpart; any such choice must be made
        /// wherever these fields are read.
        /// </summary>
        private static ImageList _aIDisable_dark;
        private static ImageList _aIEnable_dark;
        private static ImageList _aIUserAction_dark;
        private static ImageList _categoriesAuto_dark;
        private static ImageList _categoriesDisabled_dark;
        private static ImageList _categoriesGoogle_dark;
        private static ImageList _categoriesPrimary_dark;
        private static ImageList _conversationsDetail_wizard_dark;
        private static ImageList _conversationsDisabled_wizard_dark;
        private static ImageList _conversationsEverywhere_wizard_dark;
        private static ImageList _dontSaveKey_dark;
        private static ImageList _dontSharePublicKey_dark;
        private static ImageList _emSyncNew_dark;
        private static ImageList _setupEmSync_dark;
        private static ImageList _layoutBottom_wizard_dark;
        private static ImageList _layoutDetailRight_wizard_dark;
        private static ImageList _layoutNoDetail_wizard_dark;
        private static ImageList _pGPCreate_dark;
        private static ImageList _pGPImport_dark;
        private static ImageList _privacyBalanced_dark;
        private static ImageList _privacyConvenience_dark;
        private static ImageList _privacyMaximum_dark;
        private static ImageList _savePublicKey_dark;
        private static ImageList _setupAuto_dark;
        private static ImageList _setupBasic_dark;
        private static ImageList _setupCustom_dark;
        private static ImageList _sharePublicKey_dark;
        private static ImageList _wizardSkip_dark;
        /// <summary>
        /// Unsuffixed names resume after the _dark block. The grouping is a layout choice only and
        /// has no effect on behaviour.
        /// </summary>
        private static ImageList _multichat;
        private static ImageList _aIFeatures;
        private static ImageList _commandPrompt;
        private static ImageList _aICompose;
        private static ImageList _unpin;
        private static ImageList _rulesLibrary;
        private static ImageList _notification;
        private static ImageList _flagOutlineCross;
        private static ImageList _tagOutlineRemove;
        private static ImageList _back;
        private static ImageList _columnsConfiguration;
        /// <summary>
        /// _search_big is the only field with a _big suffix. Like every other field, it is reached
        /// solely by its exact identifier.
        /// </summary>
        private static ImageList _search_big;
        /// <summary>
        /// A new icon slot needs only one more private static ImageList declaration. Its position
        /// in the list has no effect while the fields carry no initializers.
        /// </summary>
        private static ImageList _updateCheck;
    }
}
