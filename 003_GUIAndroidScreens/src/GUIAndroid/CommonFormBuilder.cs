/*
 * Renders a Core.BL.CommonForm model as Android views under a root LinearLayout and sends user
 * edits back into that model. CreateForm clears the root and, for each model row, inflates a row
 * with an alternating background, a label and one control per recognised item type, and drops rows
 * that produce no control. Each control's change handler calls OnUserInput, which writes the value
 * into the form and then raises ParamChanged. Error views are kept per parameter name in a shared
 * dictionary, and SubmitForm fills them from the server's messages after ClearAllErrors resets
 * them. Captcha controls are kept in wrappers so their images can be refreshed one at a time or
 * all together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Views.InputMethods;
using Android.Support.Design.Widget;
using Android.Text.Style;

namespace GUIAndroid
{
    public partial class CommonFormBuilder
    {
        /// <summary>
        /// Pairs a rendered row view with the model row it came from, so a row's validity can be
        /// read without going back to the form.
        /// </summary>
        public class CommonRowWrapper
        {
            View _view;
            Core.BL.CommonForm.CommonRow _commonRow;

            public bool IsValid
            {
                get
                {
                    // Delegates to the model row, so the result follows the values already written
                    // through OnUserInput.
                    return _commonRow.IsValid;
                }
            }

            public View View
            {
                get
                {
                    return _view;
                }
            }

            public CommonRowWrapper(Core.BL.CommonForm.CommonRow row, View view)
            {
                _view = view;
                _commonRow = row;
            }
        }

        /// <summary>
        /// Base for per-control wrappers: it holds the model item and the Android context that
        /// subclasses need for loading resources and writing values.
        /// </summary>
        public class CommonInputWrapper
        {
            protected Core.BL.CommonForm.CommonInputItem item;
            protected Context context;

            public CommonInputWrapper(Context context, Core.BL.CommonForm.CommonInputItem item)
            {
                this.item = item;
                this.context = context;
            }
        }


        public partial class CaptchaWrapper : CommonInputWrapper
        {
            public ImageView ivCaptcha;
            public ImageView ivRefresh;
            public EditText etValue;
            public TextInputLayout tilValue;

            public CaptchaWrapper(Context context, Core.BL.CommonForm.CommonInputItem item, ImageView ivCaptcha, ImageView ivRefresh, EditText etValue, TextInputLayout tilValue)
                : base(context, item)
            {
                this.ivCaptcha = ivCaptcha;
                this.ivRefresh = ivRefresh;
                this.etValue = etValue;
                this.tilValue = tilValue;
                // The form comes with its first image; the refresh icon asks for another.
                AdjustCaptchaImage();
                ivRefresh.Click += async (sender, e) => await RefreshCaptcha();
            }

            /// <summary>
            /// Reads ImageBase64 from the item when called, so it shows whatever image the item
            /// holds at that moment; the item must be a CaptchaInputItem, or the cast yields null.
            /// </summary>
            public void AdjustCaptchaImage()
            {
                var bytes = System.Convert.FromBase64String((this.item as Core.BL.CommonForm.CaptchaInputItem).ImageBase64);
                this.ivCaptcha.SetImageBitmap(BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length));

            }

            /// <summary>
            /// Dims the image and spins the refresh icon while a new captcha is requested, then
            /// redraws the image and clears the typed answer only if the call returned no error.
            /// </summary>
            public async Task RefreshCaptcha()
            {
                // Stops the spin loop: each time the animation ends it restarts, unless this flag
                // has been set after the request returned.
                bool b = false;
                if ((int)Android.OS.Build.VERSION.SdkInt >= 11)
                {
                    var anim = AnimationUtils.LoadAnimation(context, Resource.Animation.rotate);
                    ivRefresh.StartAnimation(anim);
                    ivRefresh.Animation.AnimationEnd += (a, l) =>
                    {
                        if (!b)
                        {
                            ivRefresh.StartAnimation(l.Animation);
                        }
                    };
                }
                // On error this dimmed alpha is left as it is and the typed value is kept.
                ivCaptcha.Alpha = 0.25f;

                var api = await Core.BL.Managers.PaymentSystemsManager.RefreshCaptchaTaskAsync(CancellationToken.None, Core.DL.LanguageMapper.CurrentLanguage, this.item as Core.BL.CommonForm.CaptchaInputItem);
                b = true;
                if (api.Error == null)
                {
                    AdjustCaptchaImage();
                    ivCaptcha.Alpha = 1;
                    etValue.Text = "";
                    // Clears the stored answer as well as the text box, so an answer to the old
                    // image is not submitted.
                    this.item.SetParamValue(null);
                }
            }
        }

        /// <summary>
        /// The model being rendered; every value, validity check and submission goes through it.
        /// </summary>
        protected Core.BL.CommonForm _commonForm;
        protected LayoutInflater _inflater;
        protected LinearLayout _root;
        protected string _accountCurrency;
        /// <summary>
        /// Counter for the ids given to input views while building; CreateForm resets it to 0, so
        /// each build numbers its inputs 0, 1, 2 and so on in creation order.
        /// </summary>
        protected int _currentInputId;

        /// <summary>
        /// Every captcha wrapper created by the builder, in creation order; ReloadAllChaptchas
        /// walks this list.
        /// </summary>
        protected List<CaptchaWrapper> _capthcas;
        protected List<CommonRowWrapper> _rows;
        /// <summary>
        /// Maps a parameter name to the view that shows its error: either a TextInputLayout or a
        /// separate error TextView.
        /// </summary>
        protected Dictionary<string, View> _errorViews;


        /// <summary>
        /// Raised with the parameter name after every OnUserInput call, whether or not the form
        /// accepted the value.
        /// </summary>
        public EventHandler<string> ParamChanged;

        public bool IsValid
        {
            get { return _commonForm.IsValid; }
        }

        public List<KeyValuePair<string, string>> Values
        {
            get
            {
                return _commonForm.Values;
            }
        }

        /// <summary>
        /// Only stores dependencies and empty collections; no views exist until CreateForm is
        /// called.
        /// </summary>
        public CommonFormBuilder(Core.BL.CommonForm commonForm, string accountCurrency, Context context, LinearLayout root)
        {
            _inflater = LayoutInflater.From(context);
            _root = root;
            _errorViews = new Dictionary<string, View>();
            _capthcas = new List<CaptchaWrapper>();
            _rows = new List<CommonRowWrapper>();
            _commonForm = commonForm;
            _currentInputId = 0;
            _accountCurrency = accountCurrency;
        }


        /// <summary>
        /// The first error view shown since the last ClearAllErrors, which callers can use to bring
        /// the first problem into view.
        /// </summary>
        protected View _firstInvalidRow;
        public View FirstInvalidRow
        {
            get
            {
                return _firstInvalidRow;
            }
        }

        /// <summary>
        /// Clears old errors first so that only this submission's messages are shown, then maps
        /// each key of the returned ErrorMessages to its error view; the result is returned even
        /// when it is null.
        /// </summary>
        public virtual async Task<Core.BL.Managers.PaymentSystemsManager.CommonMakeOperationEventArgs> SubmitForm(CancellationToken token)
        {
            ClearAllErrors();
            var r = await Core.BL.Managers.PaymentSystemsManager.SubmitFormTaskAsync(token, Core.DL.LanguageMapper.CurrentLanguage, _commonForm, false, Core.BL.Managers.PaymentSystemsManager.OperationTypeEnum.Common);
            if (r != null)
            {
                if (r.ErrorMessages.Count > 0)
                {
                    foreach (var em in r.ErrorMessages)
                    {
                        ShowError(em.Key, em.Value);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Rebuilds the whole form from the model; calling it again discards the views already
        /// under the root.
        /// </summary>
        public void CreateForm()
        {
            _currentInputId = 0;
            // Takes a copy of the children before RemoveAllViews so that each removed view can
            // still be disposed afterwards.
            var array = new View[_root.ChildCount];
            for (var axx = 0; axx < array.Length; axx++)
            {
                array[axx] = _root.GetChildAt(axx);
            }

            _root.RemoveAllViews();
            for (var axx = 0; axx < array.Length; axx++)
            {
                array[axx].Dispose();
            }

            // Error views from a previous build are forgotten, so SetupErrorView can register the
            // same parameter names again without a duplicate key.
            _errorViews.Clear();

            for (int i = 0; i < _commonForm.Rows.Count; i++)
            {
                var item = _commonForm.Rows[i];

                _inflater.Inflate(Resource.Layout.form_row, _root, true);
                // Inflate with attach true returns the parent, so the new row is taken as the last
                // child of the root; the same pattern is used for the label and items container.
                var row = _root.GetChildAt(_root.ChildCount - 1) as LinearLayout;
                // Even rows get one background and odd rows the other: rows 0 and 2 use
                // background_cell, row 1 uses detail.
                if (i % 2 == 0)
                    row.SetBackgroundResource(Resource.Drawable.background_cell);
                else
                    row.SetBackgroundResource(Resource.Drawable.detail);

                _inflater.Inflate(Resource.Layout.form_row_label, row, true);
                var label = row.GetChildAt(row.ChildCount - 1) as TextView;
                if (label != null)
                {
                    label.Text = item.Label.Text;
                    // An empty or blank label is hidden with Gone, so it takes no space in the
                    // row.
                    label.Visibility = String.IsNullOrWhiteSpace(label.Text) ? ViewStates.Gone : ViewStates.Visible;
                }
                _inflater.Inflate(Resource.Layout.form_row_items, row, true);
                var rowItems = row.GetChildAt(row.ChildCount - 1) as LinearLayout;

                int createdControls = 0;

                foreach (var formRowItem in item.Items)
                {
                    // Matches on the exact runtime type name, so any type whose name is not listed
                    // falls into default, gets no control and does not count towards
                    // createdControls.
                    switch (formRowItem.GetType().Name)
                    {
                        case "TextInputItem": CreateTextInputItem(formRowItem as Core.BL.CommonForm.TextInputItem, rowItems); createdControls++; break;
                        case "NumberInputItem": CreateNumberInputItem(formRowItem as Core.BL.CommonForm.NumberInputItem, rowItems); createdControls++; break;
                        case "PhoneInputItem": CreatePhoneInputItem(formRowItem as Core.BL.CommonForm.PhoneInputItem, rowItems); createdControls++; break;
                        case "AmountInputItem": CreateAmountInputItem(_commonForm, formRowItem as Core.BL.CommonForm.AmountInputItem, rowItems); createdControls++; break;
                        case "SelectInputItem": CreateSelectInputItem(formRowItem as Core.BL.CommonForm.SelectInputItem, rowItems); createdControls++; break;
                        case "LabelItem": CreateLabelItem(formRowItem as Core.BL.CommonForm.LabelItem, rowItems); createdControls++; break;
                        case "CaptchaInputItem": CreateCaptchaItem(formRowItem as Core.BL.CommonForm.CaptchaInputItem, rowItems); createdControls++; break;
                        default: break;
                    }
                }
                // A row with no recognised items is taken off the root and is not added to _rows,
                // so later rows still alternate by model index, not by how many rows remain
                // visible.
                if (createdControls < 1)
                {
                    //remove this row
                    row.RemoveView(rowItems);
                    _root.RemoveView(row);
                }
                else
                {
                    _rows.Add(new CommonRowWrapper(item, row));
                }
            }
        }

        /// <summary>
        /// Registers where errors for item.Param will appear: a TextInputLayout is stored as it is;
        /// otherwise a child TextView with the error id is stored and hidden. If neither is found,
        /// the parameter gets no error view and ShowError ignores it.
        /// </summary>
        void SetupErrorView(Core.BL.CommonForm.CommonInputItem item, View layout)
        {

            var til = layout as TextInputLayout;
            if (til != null)
            {
                // Each parameter name may be registered only once per build, since Dictionary.Add
                // throws on a repeated key.
                _errorViews.Add(item.Param, layout);
            }
            else
            {
                var tv = layout.FindViewById<TextView>(Resource.Id.error);
                if(tv != null)
                {
                    _errorViews.Add(item.Param, tv);
                    tv.Visibility = ViewStates.Gone;
                }
            }
        }

        protected void CreateTextInputItem(Core.BL.CommonForm.TextInputItem item, LinearLayout rowItems)
        {
            //inflate text input
            var ilSimpleTextInput = (LinearLayout)_inflater.Inflate(Resource.Layout.form_row_items_input_item_text, null);
            var til = ilSimpleTextInput.FindViewById<TextInputLayout>(Resource.Id.text_input_layout);
            var txtTextInput = ilSimpleTextInput.FindViewById<EditText>(Resource.Id.form_item_edit_text);
            if (txtTextInput == null)
                return;

            // A zero or negative MaxTextLength means no length limit is applied.
            if (item.MaxTextLength > 0)
            {
                txtTextInput.SetFilters(new IInputFilter[] { new InputFilterLengthFilter((int)item.MaxTextLength) });
            }
            if (item.KeyboardType == Core.BL.CommonForm.TextInputItem.KeyboardTypeEnum.Number)
            {
                // The number keyboard allows decimals, such as 12.5, but not a sign.
                txtTextInput.InputType = InputTypes.NumberFlagDecimal | InputTypes.ClassNumber;
            }
            if (item.IsPassword)
            {
                // The password variation follows the input class set above: the number one for a
                // numeric field, else the text one.
                txtTextInput.InputType |= (txtTextInput.InputType & InputTypes.MaskClass) == InputTypes.ClassNumber ? InputTypes.NumberVariationPassword : InputTypes.TextVariationPassword;
            }

            // Ids are distinct only within this builder's sequence and start from 0 on each
            // CreateForm.
            txtTextInput.Id = _currentInputId++;
         
            

            {
                // The small label above the field shows the input hint only while the field has
                // focus and the hint is not blank.
                var label = ilSimpleTextInput.FindViewById<TextView>(Resource.Id.form_item_label);
                label.Text = (item as Core.BL.CommonForm.CommonInputItem).InputHint;
                label.Visibility = ViewStates.Gone;
                txtTextInput.FocusChange += (o, l) => {
                    if (string.IsNullOrWhiteSpace(label.Text))
                    {
                        label.Visibility = ViewStates.Gone;
                        return;
                    }

                    if (l.HasFocus)
                    {
                        label.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        label.Visibility = ViewStates.Gone;
                    }
                };

            }
            // Registered before the default value is set below, so the default is also written to
            // the form and raises ParamChanged.
            txtTextInput.TextChanged += (a, l) =>
            {
                OnUserInput(item.Param, l.Text.ToString());
            };

            if (item.DefaultValue != null)
            {
                txtTextInput.Text = item.DefaultValue;
            }

            // The placeholder goes on the TextInputLayout, which shows it as a floating hint.
            til.Hint = item.Placeholder;

            ilSimpleTextInput.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, (float)item.Weight); 

            rowItems.AddView(ilSimpleTextInput);

            // The TextInputLayout itself is the error target, so errors appear under the field.
            SetupErrorView(item, til);
        }

        /// <summary>
        /// A read-only text cell: it writes nothing to the form and registers no error view.
        /// </summary>
        protected void CreateLabelItem(Core.BL.CommonForm.LabelItem item, LinearLayout rowItems)
        {
            var label = (TextView)_inflater.Inflate(Resource.Layout.form_row_label, null);
            if (label != null)
            {
              
               label.Text = item.Text;
               label.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, (float)item.Weight);
           
               rowItems.AddView(label);
            }
        }

        /// <summary>
        /// The layout is added to the row before the wrapper is built; the wrapper's constructor
        /// then draws the first image and wires the refresh icon.
        /// </summary>
        protected void CreateCaptchaItem(Core.BL.CommonForm.CaptchaInputItem item, LinearLayout rowItems)
        {
            var captchaInputLayout = _inflater.Inflate(Resource.Layout.form_row_items_input_item_captcha, null);
            if (captchaInputLayout == null)
                return;
            captchaInputLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, (float)item.Weight); 
            var captchaImage = captchaInputLayout.FindViewById<ImageView>(Resource.Id.form_item_captcha_image);
            var captchaRefresh = captchaInputLayout.FindViewById<ImageView>(Resource.Id.form_item_captcha_refresh);
            var txtTextInput = captchaInputLayout.FindViewById<EditText>(Resource.Id.form_item_edit_text);

            rowItems.AddView(captchaInputLayout);

            TextInputLayout til = null;
            // Without an edit text the captcha gets no input id, no change handler and no error
            // view, but the wrapper is still created, with a null TextInputLayout.
            if (txtTextInput != null)
            {
                txtTextInput.Id = _currentInputId++;

                til = captchaInputLayout.FindViewById<TextInputLayout>(Resource.Id.text_input_layout);
                txtTextInput.Hint = (item as Core.BL.CommonForm.CommonInputItem).Placeholder;

                txtTextInput.TextChanged += (a, l) =>
                {
                    OnUserInput(item.Param, l.Text.ToString());
                };

                if (til != null)
                {
                    SetupErrorView(item, til);
                }
            }


            // Uses the inflater's context, which the refresh animation needs for loading its
            // resource.
            CaptchaWrapper cw = new CaptchaWrapper(_inflater.Context, item, captchaImage, captchaRefresh, txtTextInput, til);
            _capthcas.Add(cw);

        }

        /// <summary>
        /// Refreshes the captchas one after another, each request finishing before the next one
        /// starts; an empty list returns at once.
        /// </summary>
        public async Task ReloadAllChaptchas()
        {
            
            
            foreach (var captcha in _capthcas)
            {

                await captcha.RefreshCaptcha();
            }
        }


        /// <summary>
        /// Unlike text and phone inputs, no default value is applied here, so the form gets a value
        /// only after the user types.
        /// </summary>
        protected void CreateNumberInputItem(Core.BL.CommonForm.NumberInputItem item, LinearLayout rowItems)
        {
            //create single text input layout

            var textInput = (LinearLayout)_inflater.Inflate(Resource.Layout.form_row_items_input_item_number, null);

            var txtTextInput = textInput.FindViewById<EditText>(Resource.Id.form_item_edit_text);
            
            // If the layout has no edit text, nothing is added to the row, although CreateForm
            // still counts the item as a created control.
            if (txtTextInput != null)
            {
                if (item.MaxTextLength > 0)
                {
                    txtTextInput.SetFilters(new IInputFilter[] { new InputFilterLengthFilter((int)item.MaxTextLength) });
                }

                txtTextInput.Id = _currentInputId++;

                txtTextInput.Hint = item.Placeholder;
                txtTextInput.TextChanged += (a, l) =>
                {
                    OnUserInput(item.Param, l.Text.ToString());
                };

                LinearLayout.LayoutParams layoutParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, (float)item.Weight); 
                textInput.LayoutParameters = layoutParam;

                rowItems.AddView(textInput);

                // The whole layout is passed, so its child TextView with the error id becomes the
                // error target.
                SetupErrorView(item, textInput);
            }
        }

        protected void CreatePhoneInputItem(Core.BL.CommonForm.PhoneInputItem item, LinearLayout rowItems)
        {
            //create single text input layout

            var textInput = (LinearLayout)_inflater.Inflate(Resource.Layout.form_row_items_input_item_tel, null);

            var txtTextInput = textInput.FindViewById<EditText>(Resource.Id.form_item_edit_text);

            if (txtTextInput != null)
            {
                txtTextInput.Id = _currentInputId++;

                txtTextInput.Hint = item.Placeholder;
                txtTextInput.TextChanged += (a, l) =>
                {
                    OnUserInput(item.Param, l.Text.ToString());
                };

                // Set after the change handler is attached, so the default value also reaches the
                // form through OnUserInput.
                if (item.DefaultValue != null)
                {
                    txtTextInput.Text = item.DefaultValue;
                }

                LinearLayout.LayoutParams layoutParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, (float)item.Weight);
                textInput.LayoutParameters = layoutParam;

                rowItems.AddView(textInput);
                
                SetupErrorView(item, textInput);
            }

        }

        protected void CreateAmountInputItem(Core.BL.CommonForm form, Core.BL.CommonForm.AmountInputItem item, LinearLayout rowItems)
        {
            var textInput = (TableLayout)_inflater.Inflate(Resource.Layout.form_row_items_input_item_amount, null);
            // An item without a currency uses the account currency for the commission text, the
            // range hint and the currency label.
            string currency = string.IsNullOrEmpty(item.Currency) ? _accountCurrency : item.Currency;


            var tlCommission = textInput.FindViewById<TableRow>(Resource.Id.comission_table_row);
            TextView tvCommition = null;
            string tvComittionStaticText = "";
            if (tlCommission != null)
            {
                tlCommission.Visibility = form.Commission == null ? ViewStates.Gone : ViewStates.Visible;
                tvCommition = tlCommission.FindViewById<TextView>(Resource.Id.commission_table_row_text);

                if (form.Commission != null)
                {

                    // Builds the fixed commission line from the parts greater than zero; for
                    // example RatePercent 2, RateFixed 0.5, Min 10 and currency USD give
                    // "<form_comission>: 2% + 0.5USD <form_amount_required> 10USD".
                    var sb = new StringBuilder();
                    sb.Append(tlCommission.Context.GetString(Resource.String.form_comission) + ": ");
                    if (form.Commission.RatePercent > 0)
                    {
                        sb.Append(string.Format("{0}%", form.Commission.RatePercent));
                    }
                    if (form.Commission.RateFixed > 0)
                    {
                        sb.Append(string.Format(" + {0}{1}", form.Commission.RateFixed, currency));
                    }

                    if (form.Commission.Min > 0)
                    {
                        sb.Append(string.Format(" {0} {1}{2}", tlCommission.Context.GetString(Resource.String.form_amount_required), form.Commission.Min, currency));
                    }

                    // Kept so that each text change can rebuild the line from this fixed part
                    // instead of appending to it again.
                    tvComittionStaticText = sb.ToString();
                    tvCommition.Text = tvComittionStaticText;
                }
            }

            

            var txtTextInput = textInput.FindViewById<EditText>(Resource.Id.form_item_edit_text);
            if (txtTextInput != null)
            {
                txtTextInput.Id = _currentInputId++;

                txtTextInput.Hint = item.Placeholder;
                
                // Stores the amount as a decimal, not as the typed string; text that does not
                // parse as a decimal in the current culture clears the value and restores the
                // fixed commission line.
                txtTextInput.TextChanged += (a, l) =>
                {
                    decimal d;
                    if(decimal.TryParse(l.Text.ToString(), out d))
                    {
                        // Parsed text is written only while the field has focus, so a change made
                        // while the field is unfocused leaves the form value as it was.
                        if (txtTextInput.HasFocus)
                        {
                            var comittion = form.Commission;
                            if (comittion != null)
                            {
                                // When GetAmount returns null for the typed amount, the value is
                                // cleared instead of stored, and the line goes back to its fixed
                                // text.
                                var calc = form.Commission.GetAmount(d);
                                if (calc != null)
                                {
                                    this.OnUserInput(item.Param, d);
                                    // The commission computed from the total is formatted with two
                                    // decimals, so 1.5 shows as 1.50 and 0 as 0.00, followed by
                                    // the currency.
                                    tvCommition.Text = string.Format(tlCommission.Context.GetString(Resource.String.form_comission_text), tvComittionStaticText, ((decimal)form.Commission.GetComissionByTotal(d)).ToString("#0.00"), currency);
                                }
                                else
                                {
                                    this.OnUserInput(item.Param, null);
                                    tvCommition.Text = tvComittionStaticText;
                                }
                            }
                            else
                            {
                                //we dont have commission here
                                this.OnUserInput(item.Param, d);
                            }
                        }
                    }
                    else
                    {
                        this.OnUserInput(item.Param, null);
                        tvCommition.Text = tvComittionStaticText;
                    }
                    
                };
            }

            var minimal = textInput.FindViewById<TextView>(Resource.Id.form_item_edit_text_input_minimal);
            if (minimal != null)
            {
                // With both limits the full range hint is used; with only one limit the generic
                // hint is filled with the matching greater or less word; with neither the hint is
                // hidden.
                if (item.Minimum.HasValue && item.Maximum.HasValue)
                {
                    minimal.Text = string.Format(_root.Context.GetString(Resource.String.form_amount_hint), _root.Context.GetString(Resource.String.greater), _root.Context.GetString(Resource.String.less), item.Minimum.Value.ToString(), item.Maximum.Value.ToString(), currency);
                }
                else if (item.Minimum.HasValue)
                {
                    minimal.Text = string.Format(_root.Context.GetString(Resource.String.form_amount_hint_generic), _root.Context.GetString(Resource.String.greater), item.Minimum.Value.ToString(), currency);
                }
                else if (item.Maximum.HasValue)
                {
                    minimal.Text = string.Format(_root.Context.GetString(Resource.String.form_amount_hint_generic), _root.Context.GetString(Resource.String.less), item.Maximum.Value.ToString(), currency);
                }
                else
                {
                    minimal.Text = "";
                    minimal.Visibility = ViewStates.Gone;
                }
            }

            var txtCurrency = textInput.FindViewById<TextView>(Resource.Id.form_item_edit_text_input_currency);
            if (txtCurrency != null)
            {
                txtCurrency.Text = currency;
            }

            rowItems.AddView(textInput);
            LinearLayout.LayoutParams layoutParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, (float)item.Weight); 
			textInput.LayoutParameters = layoutParam;

            SetupErrorView(item, textInput);
        }

        /// <summary>
        /// Builds a drop-down from the option texts; selecting the option at position n stores the
        /// Value of option n, not its text.
        /// </summary>
        protected void CreateSelectInputItem(Core.BL.CommonForm.SelectInputItem item, LinearLayout rowItems)
        {
            var textInput = (LinearLayout)_inflater.Inflate(Resource.Layout.form_row_items_input_item_combo, null);
            Spinner spn = textInput.FindViewById<Spinner>(Resource.Id.form_spinner);

            if (spn != null)
            {
                spn.Id = _currentInputId++;
                var ad = new ArrayAdapter<string>(_root.Context, Android.Resource.Layout.SimpleSpinnerItem, item.Options.Select((a) => a.Text).ToArray());

                spn.Adapter = ad;
                // Android spinners also report their initial selection once laid out, so the first
                // option's value can reach the form without a tap.
                spn.ItemSelected += (a, l) =>
                {
                    OnUserInput(item.Param, item.Options.ElementAt( l.Position).Value);
                };

                ad.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

                float weightFactor = 1f;
                // Only the country_id parameter gets its weight scaled: a weight of 1 becomes
                // 0.925.
                if ((item as Core.BL.CommonForm.CommonInputItem).Param == "country_id")
                {
                    weightFactor = 0.925f;
                }

                rowItems.AddView(textInput);
                LinearLayout.LayoutParams layoutParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, (float)item.Weight * weightFactor); 
                textInput.LayoutParameters = layoutParam;

                SetupErrorView(item, textInput);
            }
        }

        /// <summary>
        /// Names are lowercased before lookup, so they match parameters registered in lower case; a
        /// name with no registered view is ignored.
        /// </summary>
        public void ShowError(string param, string error)
        {
           var lparam = param.ToLower();

            if (_errorViews.ContainsKey(lparam))
            {
                var v = _errorViews[lparam];
                // Making the error view focusable lets callers move focus to FirstInvalidRow.
                v.Focusable = true;


                // Keeps the first error shown since the last ClearAllErrors; later errors do not
                // replace it.
                if(_firstInvalidRow == null)
                {
                    _firstInvalidRow = v;
                }

                if(v is TextInputLayout)
                {
                    (v as TextInputLayout).ErrorEnabled = true;
                    (v as TextInputLayout).Error = error;

                }
                else
                {
                    (v as TextView).Visibility = ViewStates.Visible;
                    (v as TextView).Text = error;
                }

            }
        }

        /// <summary>
        /// Reverses ShowError for one parameter; the name must already be registered, since the
        /// indexer throws for an unknown key.
        /// </summary>
        public void HideError(string param)
        {
            var lparam = param.ToLower();
            var v = _errorViews[lparam];
            v.Focusable = false;
            

            if (v is TextInputLayout)
            {
                (v as TextInputLayout).ErrorEnabled = false;
                (v as TextInputLayout).Error = "";
            }
            else
            {
                (v as TextView).Visibility = ViewStates.Gone;
                (v as TextView).Text = "";
            }
        }

        /// <summary>
        /// Hides every registered error and forgets the first invalid view, so the next ShowError
        /// sets it again.
        /// </summary>
        public void ClearAllErrors()
        {
            foreach (var item in _errorViews.Keys)
            {
                this.HideError(item);
            }
            this._firstInvalidRow = null;
        }

        /// <summary>
        /// Returns true when the form accepted the value and false when SetParamValue threw; in
        /// both cases the finally block raises ParamChanged, so listeners also hear about rejected
        /// input.
        /// </summary>
        public bool OnUserInput(string param, object val)
        {
            try
            {
                _commonForm.SetParamValue(param, val);
                return true;
            }
            catch (Exception )
            {
                return false;
            }
            finally
            {
                if (this.ParamChanged != null)
                {
                    ParamChanged(this, param);
                }
            }
        }

        /// <summary>
        /// Reads the first "amount" entry from the form's values and parses it as a double in the
        /// current culture; a missing entry or unparseable text returns 0 instead of throwing.
        /// </summary>
        public double GetAmount()
        {
           
            try
            {
                var kvp = this._commonForm.Values.Where(a => a.Key == "amount").First();

                return double.Parse(kvp.Value);
            }
            catch (Exception )
            {
                
            }
            
            return 0;
        }
    }
}
