// Stands in for Android: Android.Views (views, view groups, layout params, inflater, window,
// keys), Android.Views.Animations and Android.Widget (the widgets the app's layouts and code use).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using AndroidStandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80
    }

    public enum ScrollbarStyles
    {
        InsideOverlay = 0,
        InsideInset = 0x1000000,
        OutsideOverlay = 0x2000000,
        OutsideInset = 0x3000000
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10,
        AdjustPan = 0x20
    }

    [Flags]
    public enum WindowManagerFlags
    {
        HardwareAccelerated = 0x1000000
    }

    public enum Keycode
    {
        Back = 4,
        Del = 67
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }
    }

    public class WindowManagerBadTokenException : Exception
    {
        public WindowManagerBadTokenException(string message) : base(message)
        {
        }
    }

    public class Window : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing in this stub, unlike Android, which changes the window's flags under the
        /// mask, for example to turn on hardware acceleration.
        /// </summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        /// <summary>Builds the views of Resources/layout/&lt;name&gt;.xml of the app.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // When attachToRoot is false, root is ignored here, whereas Android uses it to build
            // the inflated view's layout parameters; when attaching, the root comes back, as on
            // Android.
            View view = Device.Current.App.Inflar(resource, context);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
            Focusable = true;
        }

        public Context Context { get; private set; }

        public int Id { get; set; }

        /// <summary>The id name given in the layout XML, when the view was inflated.</summary>
        internal string NomeId { get; set; }

        public object Tag { get; set; }

        public ViewStates Visibility { get; set; }

        public bool Pressed { get; set; }

        public bool Focusable { get; set; }

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public ScrollbarStyles ScrollBarStyle { get; set; }

        public bool VerticalScrollBarEnabled { get; set; }

        public bool HorizontalScrollBarEnabled { get; set; }

        public ViewGroup Parent { get; internal set; }

        /// <summary>Nothing is laid out, so views have no size.</summary>
        public int Width
        {
            get { return 0; }
        }

        public int Height
        {
            get { return 0; }
        }

        internal int AlturaMinima { get; private set; }

        internal Animation Animacao { get; private set; }

        public event EventHandler Click;

        /// <summary>The device has no long press, so nothing raises it.</summary>
        public event EventHandler<LongClickEventArgs> LongClick
        {
            add { }
            remove { }
        }

        public event EventHandler<KeyEventArgs> KeyPress;

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
            {
                Handled = handled;
                KeyCode = keyCode;
                Event = e;
            }

            public bool Handled { get; set; }
            public Keycode KeyCode { get; private set; }
            public KeyEvent Event { get; private set; }
        }

        internal bool TemClick
        {
            get { return Click != null || Clickable; }
        }

        internal void ExecutarClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// The key goes to the view's listener first; as on Xamarin, a handler that does not say
        /// otherwise has handled it.
        /// </summary>
        internal bool ExecutarTecla(Keycode codigo, KeyEventActions acao)
        {
            if (KeyPress == null)
                return false;
            var args = new KeyEventArgs(true, codigo, new KeyEvent(acao, codigo));
            KeyPress(this, args);
            return args.Handled;
        }

        /// <summary>
        /// Padding and the two background setters below keep nothing in this stub, unlike Android,
        /// which changes how the view is drawn.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void SetBackgroundResource(int resid)
        {
        }

        public void SetBackgroundColor(Color color)
        {
        }

        public void SetMinimumHeight(int minHeight)
        {
            AlturaMinima = minHeight;
        }

        public void StartAnimation(Animation animation)
        {
            Animacao = animation;
        }

        public void ClearAnimation()
        {
            Animacao = null;
        }

        /// <summary>
        /// No scrolling happens here, unlike Android, where ScrollTo moves the view's content.
        /// </summary>
        public void ScrollTo(int x, int y)
        {
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public View FindViewById(int id)
        {
            return Procurar(id);
        }

        internal virtual View Procurar(int id)
        {
            return id != 0 && Id == id ? this : null;
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Filhos = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
        }

        public int ChildCount
        {
            get { return Filhos.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < Filhos.Count ? Filhos[index] : null;
        }

        public void AddView(View child)
        {
            // The message is Android's, but Xamarin.Android throws Java.Lang.IllegalStateException
            // here, not InvalidOperationException.
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.Parent = this;
            Filhos.Add(child);
        }

        /// <summary>
        /// The layout parameters are dropped, unlike Android, which stores them on the child.
        /// </summary>
        public void AddView(View child, LayoutParams @params)
        {
            AddView(child);
        }

        public void RemoveAllViews()
        {
            foreach (var filho in Filhos)
                filho.Parent = null;
            Filhos.Clear();
        }

        internal override View Procurar(int id)
        {
            View achada = base.Procurar(id);
            for (int i = 0; achada == null && i < Filhos.Count; i++)
                achada = Filhos[i].Procurar(id);
            return achada;
        }
    }
}

namespace Android.Views.Animations
{
    /// <summary>Animations have no visuals here; a view only remembers that one is running.</summary>
    public class Animation : Java.Lang.Object
    {
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// The id and context are ignored and an empty Animation comes back, where Android loads
        /// the animation resource and throws for an id it cannot find.
        /// </summary>
        public static Animation LoadAnimation(Context context, int id)
        {
            return new Animation();
        }
    }
}

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
            public float Weight { get; set; }
        }

        /// <summary>
        /// Does nothing here; Android changes how the children are placed vertically.
        /// </summary>
        public void SetVerticalGravity(GravityFlags verticalGravity)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    /// <summary>Shows one child at a time; without time passing, the first one.</summary>
    public class ViewFlipper : FrameLayout
    {
        public ViewFlipper(Context context) : base(context)
        {
        }

        /// <summary>
        /// Stored as given, while Android's ViewFlipper wraps an index past either end round to the
        /// other; here an out-of-range index makes GetChildAt give null, so the flipper draws
        /// nothing.
        /// </summary>
        public int DisplayedChild { get; set; }

        /// <summary>
        /// Does nothing, so the shown child changes only when DisplayedChild is set; Android flips
        /// through the children on a timer.
        /// </summary>
        public void StartFlipping()
        {
        }
    }

    public class TextView : View
    {
        private string texto = "";

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get { return texto; }
            set
            {
                texto = value ?? "";
                if (TextChanged != null)
                    TextChanged(this, new Android.Text.TextChangedEventArgs(texto));
            }
        }

        public GravityFlags Gravity { get; set; }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Text color, size, typeface and maximum width (this and the three setters below) keep
        /// nothing, unlike Android, which redraws the text with them.
        /// </summary>
        public void SetTextColor(Color color)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
        }

        public void SetMaxWidth(int maxpixels)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>The drawable's name, for the screen.</summary>
        internal string NomeImagem { get; set; }

        public void SetImageResource(int resId)
        {
            NomeImagem = resId == 0 ? null : Device.Current.App.NomeDe("Drawable", resId) ?? ("#" + resId);
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter { get; set; }

        public bool TextFilterEnabled { get; set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void ExecutarItemClick(int position)
        {
            // The event's view comes from a fresh GetView call with no convertView, not from the
            // row shown on screen as on Android.
            View view = Adapter.GetView(position, null, this);
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs(this, view, position, Adapter.GetItemId(position)));
        }
    }

    /// <summary>The list asks the adapter for its rows whenever the screen is drawn.</summary>
    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// Does nothing, unlike Android, which tells the list to redraw its rows.
        /// </summary>
        public void NotifyDataSetChanged()
        {
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        private string texto;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            // The context and duration are ignored.
            return new Toast { texto = text };
        }

        public void Show()
        {
            // Unlike Android, nothing is shown: the text is only recorded through
            // Device.Registrar.
            Device.Current.Registrar("toast: \"" + texto + "\"");
        }
    }
}
