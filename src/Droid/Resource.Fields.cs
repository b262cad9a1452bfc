// Completes the generated Resource class (Resource.designer.cs, Resource.Styleable.designer.cs): the fields its parts assign or the code reads.
namespace ZenreNex.Droid
{
    public partial class Resource
    {
        public partial class Styleable
        {
            /// <summary>
            /// These arrays have no initializers, so each stays null until assigned; reading one
            /// earlier gives null, not an empty array.
            /// </summary>
            public static int[] ActionBar, ActionBarLayout, ActionMenuItemView, ActionMenuView, ActionMode, ActivityChooserView, AlertDialog, AnimatedStateListDrawableCompat,
                AnimatedStateListDrawableItem, AnimatedStateListDrawableTransition, AppBarLayout, AppBarLayoutStates, AppBarLayout_Layout, AppCompatImageView,
                AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme, BottomAppBar, BottomNavigationView, BottomSheetBehavior_Layout,
                ButtonBarLayout, CardView, Chip, ChipGroup, CirclePageIndicator, CollapsingToolbarLayout, CollapsingToolbarLayout_Layout, ColorStateListItem,
                CompoundButton, CoordinatorLayout, CoordinatorLayout_Layout, DesignTheme, DrawerArrowToggle, FloatingActionButton,
                FloatingActionButton_Behavior_Layout, FlowLayout, FontFamily, FontFamilyFont, ForegroundLinearLayout, GradientColor, GradientColorItem,
                LinearLayoutCompat, LinearLayoutCompat_Layout, ListPopupWindow, LoadingImageView, MaterialButton, MaterialCardView, MaterialComponentsTheme,
                MediaRouteButton, MenuGroup, MenuItem, MenuView, NavigationView, PopupWindow, PopupWindowBackgroundState, ProgressWheel, RecycleListView,
                RecyclerView, ScrimInsetsFrameLayout, ScrollingViewBehavior_Layout, SearchView, SignInButton, Snackbar, SnackbarLayout, Spinner, StateListDrawable,
                StateListDrawableItem, SwitchCompat, TabItem, TabLayout, TextAppearance, TextInputLayout, ThemeEnforcement, Toolbar, View, ViewBackgroundHelper,
                ViewPagerIndicator, ViewStubCompat;
        }

        public partial class Drawable
        {
            /// <summary>
            /// Unlike the Styleable arrays, these ids are const, so they can be used in switch
            /// cases and attribute arguments. Their values are copied into the code that reads them
            /// at build time, so a changed number takes effect only once that code is rebuilt.
            /// </summary>
            public const int ExternalCancel = 2131165185;
            public const int listview_selector = 2131165186;
            public const int rounded_white = 2131165187;
        }

        public partial class Id
        {
            /// <summary>
            /// Each class keeps its own run of consecutive values, so an Id number never equals a
            /// Drawable or Layout number here.
            /// </summary>
            public const int flMain = 2131230721;
            public const int txtLoginHereToolbar = 2131230722;
            public const int videoCustomFrameContainer = 2131230723;
        }

        public partial class Layout
        {
            /// <summary>
            /// The only layout id declared in this part. It is const like the others, so it is also
            /// fixed into callers when they are built.
            /// </summary>
            public const int VideoLayout = 2131296257;
        }
    }
}
