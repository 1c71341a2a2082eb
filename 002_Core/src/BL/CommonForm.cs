/*
 * Turns a nested dictionary tree, as produced from JSON, into a form of rows and input items,
 * holds the values entered into those items, checks them and collects name/value pairs for
 * submission. CommonForm.Parse walks the "Rows" list and hands each row to CommonRow.Parse, which
 * sends each item to CommonItem.Parse; that method picks a concrete item type from the "Type"
 * string. Every input type is built by the generic CommonInputItem.Parse<T> through its
 * five-argument constructor, and the type's own Parse then fills in extra fields. Values are later
 * set by parameter name through SetParamValue, while IsValid, IsEmpty and Values work by
 * descending through rows to items. An optional CommissionInfo computes fees from either side of a
 * payment.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Globalization;
using Core.DL;
using Core.DAL;

namespace Core.BL
{
	//Сериализованная форма
	[Serializable]
	public class CommonForm
	{
		//Название формы
		public string	Title			{ get; set; }
		//Префикс элементов формы
		public string	Prefix			{ get; set; }
		//Адрес, куда отправлять данные формы
		public string	SubmitUrl		{ get; set; }
		//Сумма для вычисления сборов без учета этих сборов
		public decimal? AmountWithoutCommission;

		#region Commission
		/// <summary>
		/// Holds one fee rule: a percentage of the total, a fixed part and a floor. GetTotal and
		/// GetComissionByAmount start from the net amount, while GetComissionByTotal and GetAmount
		/// start from the gross total.
		/// </summary>
		public class CommissionInfo
		{
			public decimal RatePercent	// Комиссия процентом
			{
				get { return _ratePercent; }
			}
			public decimal RateFixed	// Комиссия фиксированная
			{
				get { return _rateFixed; }
			}
			public decimal Min			// Комиссия минимальная
			{
				get { return _fixedmin; }
			}

			private decimal _ratePercent = decimal.Zero;
			private decimal _rateFixed = decimal.Zero;
			private decimal _fixedmin = decimal.Zero;

			/// <summary>
			/// The argument order is min, fixed, percent, and Parse passes its values in that same
			/// order.
			/// </summary>
			public CommissionInfo (decimal min, decimal rateFixed, decimal ratePercent)
			{
				_fixedmin		= min;
				_rateFixed		= rateFixed;
				_ratePercent	= ratePercent;
			}

			/// <summary>
			/// Grosses the amount up so that the percentage, taken of the total, covers the fee:
			/// total = (amount + fixed) * 100 / (100 - percent), and the fee is at least Min.
			/// Example: amount 100, fixed 0, percent 2, min 0 gives 10000 / 98 = 102.0408…, so the
			/// fee is 2.0408…; nothing is rounded. A zero or negative amount returns zero.
			/// </summary>
			public decimal GetTotal(decimal amount)
			{
				if (amount <= decimal.Zero)
					return decimal.Zero;
				decimal C = Math.Max( (amount + RateFixed) * 100.0M / (100.0M - RatePercent) - amount, Min);

				return amount + C;
			}

			/// <summary>
			/// Uses the same formula as GetTotal but returns only the fee part, unrounded. For
			/// amount 100 at 2 percent this is 2.0408…
			/// </summary>
			public decimal GetComissionByAmount(decimal amount)
			{
				if (amount <= decimal.Zero)
					return decimal.Zero;
				return Math.Max((amount + RateFixed) * 100.0M / (100.0M - RatePercent) - amount, Min);
			}

			/// <summary>
			/// Charges the fee on a known total and rounds it to 2 places. Example: total 102.04,
			/// percent 2, fixed 0 gives 2.0408, which rounds to 2.04. With min 5 the result would
			/// be 5.00.
			/// </summary>
			public decimal GetComissionByTotal(decimal total)
			{
				if (total <= decimal.Zero)
					return decimal.Zero;
				var result = Math.Round(Math.Max(total * RatePercent / 100.00M + RateFixed, Min), 2);
				return result;
			}

			/// <summary>
			/// Reverses GetTotal: it subtracts the fee (at least Min) from the total and rounds
			/// only the result. Example: 102.04 − 2.0408 = 99.9992, which rounds to 100.00. It
			/// returns null when the result is zero or below, for instance when Min is larger than
			/// the total; there is no early check for a zero total.
			/// </summary>
			public decimal? GetAmount(decimal total)
			{
				decimal commission = total * RatePercent / 100.00M + RateFixed;
				decimal amount = Math.Round(total - Math.Max(commission, Min), 2);
				if (amount > 0.00M)
				{
					return amount;
				}
				return null;
			}
		}
		#endregion


		#region Checkers
		//проверка всей формы на валидность (полностью заполненные обязательные поля + выполнение регулярных выражений)
		public bool IsValid
		{
			// Stops at the first invalid row. A form with no rows counts as valid. Rows must
			// already have been filled by Parse.
			get
			{
				foreach (var one in Rows)
					if (!one.IsValid)
						return false;

				return true;
			}
		}

		//проверка, заполнена ли форма
		public bool IsEmpty
		{
			// True only when every row reports IsEmpty, so a single filled item makes the form
			// non-empty.
			get
			{
				foreach (var one in Rows)
					if (!one.IsEmpty)
						return false;

				return true;
			}
		}
		#endregion

		public CommissionInfo Commission { get { return _commission; } }
		protected CommissionInfo _commission = null;
		/// <summary>
		/// The constructor is protected, so forms come from Parse, which also creates Rows; a form
		/// built any other way has a null Rows list.
		/// </summary>
		protected CommonForm(CommissionInfo commission)
		{
			_commission = commission;
		}

		//список (строк) элементов формы
		public List<CommonRow> Rows;


		#region Processing Params
		//добавление нового значения (например, выбранной пользователем команды с клавиатуры)
		public void SetParamValue(string ParamName, object ParamValue)
		{
			// Only the first row that holds the name is updated, so a second item with the same
			// Param never receives the value. A name that no row holds throws
			// KeyNotFoundException.
			foreach (var row in Rows)
				if (row.ContainsParam(ParamName))
				{
					row.SetParamValue(ParamName, ParamValue);
					return;
				}
			throw new System.Collections.Generic.KeyNotFoundException(string.Format("Can't found element {0} in list", ParamName));
		}

		//Параметр, который скрыто добавляется к отправляемой на сервер форме (hash операции)
		public string HiddenParameter = null;

		//список всех элементов
		public List<KeyValuePair<string, string>> Values
		{
			get
			{
				// Builds a new list on each read, in row order and then item order within each
				// row; changing the result does not change the form.
				var res = new List<KeyValuePair<string,string>>();

				foreach (var row in Rows)
					row.PutValues(res);

				return res;
			}
		}
		#endregion

		//Парсинг форм из JSON-объекта
		public static CommonForm Parse(Dictionary<string, object> jsonObject)
		{
			CommonForm.CommissionInfo commission = null;

			// Fee data is optional. Each part that is missing or not a number stays 0.
			if (jsonObject.HasOptionalAttribute("commission", typeof(Dictionary<string, object>)))
			{
				var tmpCommission = jsonObject["commission"] as Dictionary<string, object>;

				decimal tmpPercent = 0;
				decimal tmpFixed = 0;
				decimal tmpMin = 0;

				if (tmpCommission.HasOptionalAttribute("percent", typeof(double)))
					tmpPercent = Convert.ToDecimal(tmpCommission["percent"]);

				if (tmpCommission.HasOptionalAttribute("fixed", typeof(double)))
					tmpFixed = Convert.ToDecimal(tmpCommission["fixed"]);

				if (tmpCommission.HasOptionalAttribute("min", typeof(double)))
					tmpMin = Convert.ToDecimal(tmpCommission["min"]);

				// A commission object is made only if at least one part is positive; otherwise
				// Commission stays null, and callers must check for null before computing fees.
				if (tmpPercent > 0 || tmpFixed > 0 || tmpMin > 0)
				{
					commission = new CommissionInfo(tmpMin, tmpFixed, tmpPercent);
				}
			}


			var retform = new CommonForm(commission);

			retform.Rows = new List<CommonRow>();

			// Title, Prefix and SubmitUrl are used only when present as strings, and are null
			// otherwise.
			string Title			= jsonObject.HasOptionalAttribute("Title", typeof(string))			? Convert.ToString(jsonObject["Title"])			: null;
			string Prefix			= jsonObject.HasOptionalAttribute("Prefix", typeof(string))			? Convert.ToString(jsonObject["Prefix"])		: null;
			string SubmitUrl		= jsonObject.HasOptionalAttribute("SubmitUrl", typeof(string))		? Convert.ToString(jsonObject["SubmitUrl"])		: null;

			retform.Title = Title;

			// The counter starts at -1 so that the first row gets the path "Rows[0]". These paths
			// are passed down for use in parse messages.
			int counterRow = -1;
			string prefixRow;

			// "Rows" is checked with CheckAttribute rather than the optional check, so it is the
			// one attribute the form requires.
			jsonObject.CheckAttribute("Rows", typeof(List<object>));
			foreach (var jsonRow in jsonObject["Rows"] as List<object>)
			{
				counterRow++;
				prefixRow = String.Format("Rows[{0}]", counterRow);
				retform.Rows.Add(CommonRow.Parse(jsonRow as Dictionary<string, object>, prefixRow));
			}

			retform.Prefix = Prefix;
			retform.SubmitUrl = SubmitUrl;

			// The hidden parameter is copied only when present as a string.
			if (jsonObject.HasOptionalAttribute("HiddenParameter", typeof(string)))
				retform.HiddenParameter = Convert.ToString(jsonObject["HiddenParameter"]);

			return retform;
		}	

		//Строка формы (LabelItem + список элементов формы CommonItem
		public class CommonRow
		{
			public CommonRow(LabelItem Label, List<CommonItem> Items)
			{
				this.Label	= Label;
				this.Items	= Items;
			}

			//Подпись к элементам строки
			public LabelItem			Label;
			//Элементы строки формы
			public List<CommonItem>		Items;

			public override string ToString ()
			{
				return string.Format("{0}: {1}", base.GetType().Name, Label.Text);
			}

			//одиночный парсинг строк формы
			public static CommonRow Parse(Dictionary<string, object> jsonRow, string nowParsingRow)
			{
				// label stays null when the row has no "Label" object, so code that reads Label
				// must allow for null.
				LabelItem label = null;
				var retRow = new List<CommonItem>();

				// The label's path is the row path with ".Label" appended, for example
				// "Rows[0].Label".
				if (jsonRow.HasOptionalAttribute("Label", typeof(Dictionary<string, object>), nowParsingRow))
				{
					label = LabelItem.Parse(jsonRow["Label"] as Dictionary<string, object>, nowParsingRow + ".Label");
				}

				jsonRow.CheckAttribute("Items", typeof(List<object>), nowParsingRow);

				// A row-level IsPhrase of false blanks the label text, even when the label's own
				// IsPhrase did not.
				if (jsonRow.HasOptionalAttribute("IsPhrase", typeof(bool), nowParsingRow))
					if (!(bool)jsonRow["IsPhrase"] && label != null)
						label.Text = "";

				int counter = -1;
				string prefix;

				// Item paths are joined to the row path with no separator, giving for example
				// "Rows[0]Item[1]".
				foreach (var one in jsonRow["Items"] as List<object>)
				{
					counter++;
					prefix = String.Format("Item[{0}]", counter);
					retRow.Add(CommonItem.Parse(one as Dictionary<string, object>, nowParsingRow + prefix));
				}

				return new CommonRow(label, retRow);
			}


			#region Checkers
			//проверка строки на валидность (полностью заполненные обязательные поля + выполнение регулярных выражений)
			public bool IsValid
			{
				// Returns false at the first invalid item. Label items always count as valid
				// because they use the base implementation.
				get
				{
					foreach (var one in Items)
						if (!one.IsValid)
							return false;

					return true;
				}
			}

			//проверка, заполнена ли строка
			public bool IsEmpty
			{
				get
				{
					foreach (var one in Items)
						if (!one.IsEmpty)
							return false;

					return true;
				}
			}

			//Если в строке есть параметр с таким названием
			public bool ContainsParam(string ParamName)
			{
				// Label items never match a name, since the base ContainsParam returns false.
				foreach (var one in Items)
					if (one.ContainsParam(ParamName))
						return true;

				return false;
			}
			#endregion

			//добавление нового значения параметра в строку формы (например, выбранной пользователем команды с клавиатуры)
			public void SetParamValue(string ParamName, object ParamValue)
			{
				// Sets only the first matching item and throws KeyNotFoundException if none
				// matches; CommonForm.SetParamValue checks ContainsParam first, so through that
				// path it does not throw.
				foreach (var one in Items)
					if (one.ContainsParam(ParamName))
					{
						one.SetParamValue(ParamValue);
						return;
					}
				throw new System.Collections.Generic.KeyNotFoundException(string.Format("Can't found element {0} in list", ParamName));
			}

			//добавить данные в список для последующей передачи
			public void PutValues(List<KeyValuePair<string, string>> res)
			{
				// Each item appends its own pairs in item order.
				foreach (var one in Items)
					one.PutValue(res);
			}
		}

		//Элемент строки формы. Может быть элементом, по-которому не происходит ввод данных - подпись (LabelItem), 
		//или элементом, осуществляющим ввод, например, TextInputItem - текстовое поле для ввода
		public abstract class CommonItem
		{
			//Вес элемента (при выравнивании относительно друг друга
			public double				Weight				= 1.0;

			//парсинг элемента строки формы
			public static CommonItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				 // "Type" is required for every item, and it also becomes Param for input items in
				 // CommonInputItem.Parse<T>.
				 jsonItem.CheckAttribute("Type", typeof(string), nowParsing);
				
				var itemName = Convert.ToString(jsonItem["Type"]);
				// The match is exact and case-sensitive, so "Text" does not select the same item
				// as "text".
				switch (itemName)
				{
					case "textphone":
					case "text":
					case "password":
						return TextInputItem.Parse(jsonItem, nowParsing);
					case "label":
						return LabelItem.Parse(jsonItem, nowParsing);
					case "number":
						return NumberInputItem.Parse(jsonItem, nowParsing);
					case "phone":
						return PhoneInputItem.Parse(jsonItem, nowParsing);
					case "amount":
						return AmountInputItem.Parse(jsonItem, nowParsing);
					case "dropdown":
					case "radiobutton":
						return SelectInputItem.Parse(jsonItem, nowParsing);
					case "captcha":
						return  CaptchaInputItem.Parse(jsonItem, nowParsing);
					case "hidden":
						return  HiddenInputItem.Parse(jsonItem, nowParsing);					
					default:
						// Any type not listed here stops the whole form parse with a plain
						// Exception.
						throw new Exception(string.Format("Unknown type: {0}", itemName));
				}
			}

			#region Checkers
			//проверка элемента формы на валидность (полностью заполнено обязательное поле + выполнение регулярных выражений)
			public virtual bool IsValid { get { return true; } }

			//проверка, заполнен ли элемент формы
			public virtual bool IsEmpty { get { return true; } }
			#endregion

			/// <summary>
			/// Items that take no input match no name, so they never receive values.
			/// </summary>
			public virtual bool ContainsParam(string ParamName) { return false; }

			//добавление нового значения (например, выбранной пользователем команды с клавиатуры)
			public virtual void SetParamValue(object ParamValue) {}

			//добавить данные в список для последующей передачи
			public virtual void PutValue(List<KeyValuePair<string, string>> res) { }
		}

		//Элемент формы для отображения надписи. Нет возможности отправки данных LabelItem
		public class LabelItem : CommonItem
		{
			//Надпись для отображения
			public string Text;
			//Надпись жирным шрифтом
			public bool Bold = false;

			public LabelItem(string Text)
			{
				// Removes literal "&nbsp;" entities from the text. Text must not be null here.
				this.Text = Regex.Replace(Text, "&nbsp;", string.Empty); 
			}

			public static LabelItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				string text = "";

				// "Text" is required for a label, while "Bold" and "IsPhrase" are optional.
				jsonItem.CheckAttribute("Text", typeof(string), nowParsing);

				text = Convert.ToString(jsonItem["Text"]);
				
				bool bold = false;
				if (jsonItem.HasOptionalAttribute("Bold", typeof(bool), nowParsing))
					bold = Convert.ToBoolean(jsonItem["Bold"]);

				// IsPhrase false empties the text. The constructor still runs Regex.Replace on the
				// empty string.
				if (jsonItem.HasOptionalAttribute("IsPhrase", typeof(bool), nowParsing))
					if (!(bool)jsonItem["IsPhrase"])
						text = "";

				return new LabelItem(text) { Bold = bold };
			}
		}

		//Элемент формы для ввода данных
		public abstract class CommonInputItem : CommonItem
		{
			//Параметры, которые будут скрыто передаваться на сервер при отправке формы
			private Dictionary<string, string> _hiddenParams;
			/// <summary>
			/// Holds name/value pairs that PutValue adds on every submission, whether or not the
			/// item has a value. The setter is protected and is used only by Parse.
			/// </summary>
			public Dictionary<string, string> HiddenParams { get { return _hiddenParams; } protected set { this._hiddenParams = value; } }

			//Регулярное выражение, определяющее допустимость введенпых значений
			public Regex RegularExpression = null;
			//Название переменной для передачи сервером
			public string Param;
			//Плейсхолдер для ввода значений
			public string Placeholder;
			//Подсказка к полю ввода 
			public string InputHint;

			//Дефолтное (набраное по умолчанию)значение
			protected string _defaultValue = null;
			public string DefaultValue { get { return _defaultValue; } }

			//Признак того, может ли быть пустым поле ввода
			public bool IsOptional;

			//Введенное в поле ввода значение
			protected object _value = null;
			/// <summary>
			/// Writing through this property keeps _hasValue in step: any non-null value marks the
			/// item as filled, and null marks it as empty again.
			/// </summary>
			public object Value
			{
				get { return _value; }
				set
				{ 
					_value = value;
					_hasValue = value != null;
				}
			}
			//признак того, что значения введено
			protected bool _hasValue = false;
			/// <summary>
			/// The item counts as empty until a non-null value is stored; an empty string still
			/// counts as filled.
			/// </summary>
			public override bool IsEmpty { get { return !_hasValue; } }

			//признак того, что введенное значение проходит проверку
			public override bool IsValid
			{
				// A filled item is judged by the subclass check. An empty one is valid only when
				// it is optional, so a required field left empty fails.
				get { if (!IsEmpty) return _isValid();return IsOptional; }
			}

			//Проверка на валидность введенного значения (требуется для каждого отдельного наследника)
			protected abstract bool _isValid();

			//Получение введенного значения (требуется для каждого отдельного наследника)
			protected abstract string _getValue();

			//стандартный конструктор элемента формы
			public CommonInputItem (string param, bool isOptional, string defaultValue, double weight, string placeholder)
			{
				// The parameter order must stay the same, because Parse<T> builds every subclass
				// through Activator with exactly these five arguments.
				Param	= param;
				IsOptional		= isOptional;
				_defaultValue	= defaultValue;
				Weight			= weight;
				Placeholder			= placeholder;
			}
			
			#region Parse
			//парсинг элемента
			public static T Parse<T>(Dictionary<string, object> jsonInputItem, string nowParsing)
			{
				// Reads the attributes shared by all input items, builds T, and then sets the
				// regex, the hidden parameters, the initial value and the hint. T must derive from
				// CommonInputItem and have the five-argument constructor, or the calls below fail.
				string param				= null;
				string inputHint			= null;
				string placeholder			= null;
				bool isOptional				= false;
				object defaultValue			= null;
				double weight				= 1d;
				Regex regularExpression		= null;
				Dictionary<string, string> hiddenParams	= null;

				//Команда, передаваемая по нажатию кнопки
				jsonInputItem.CheckAttribute("Type", typeof(string), nowParsing);
				// Param becomes the lowercased Type string. Because the dispatch in
				// CommonItem.Parse only accepts lowercase names, Param equals Type, for example
				// "amount", so two items of the same type share one name.
				param				= ((string)jsonInputItem["Type"]).ToLower();

				//Если значение обязательно для ввода
				if (jsonInputItem.HasOptionalAttribute("Optional", typeof(bool), nowParsing))
					isOptional		= (bool)jsonInputItem["Optional"];

				//Параметры, которые будут скрыто передаваться на сервер при отправке формы
				if (jsonInputItem.HasOptionalAttribute("FormParameters", typeof(Dictionary<string, object>), nowParsing))
				{
					// Only entries whose value is an object with a string "Text" are kept, stored
					// as key → Text. Other entries are skipped without an error.
					hiddenParams			= new Dictionary<string, string>();

					foreach (var one in jsonInputItem["FormParameters"] as Dictionary<string, object>)
						if (one.Value is Dictionary<string, object>)
							if (((Dictionary<string, object>)one.Value).HasOptionalAttribute("Text", typeof(string), nowParsing + ".FormParameters." + one.Key))
								hiddenParams.Add(one.Key, Convert.ToString(((Dictionary<string, object>)one.Value)["Text"]));
				}
					

				if (jsonInputItem.HasOptionalAttribute("Weight", typeof(double), nowParsing))
					weight			= Convert.ToDouble(jsonInputItem["Weight"]);

				// "Default" may be a plain string or an object with "Text"; either one becomes the
				// placeholder, not the default value.
				if (jsonInputItem.ContainsKey("Default"))
				{
					var itemType = jsonInputItem["Default"].GetType();
					if (itemType == typeof(string))
					{
						if (jsonInputItem.HasOptionalAttribute("Default", typeof(string), nowParsing))
							placeholder		= Convert.ToString(jsonInputItem["Default"]);
					}
					else if (itemType == typeof(Dictionary<string, object>))
					{
						if ((jsonInputItem["Default"] as Dictionary<string, object>).HasOptionalAttribute("Text", typeof(string), nowParsing))
							placeholder		= Convert.ToString((jsonInputItem["Default"] as Dictionary<string, object>)["Text"]);
					}
				}
				
				// The default value comes from "Parameter", and it is stored as the item's initial
				// value below.
				if (jsonInputItem.HasOptionalAttribute("Parameter", typeof(string), nowParsing))
					defaultValue		= Convert.ToString(jsonInputItem["Parameter"]);

				// The pattern is compiled during parsing, so a malformed pattern fails the whole
				// parse.
				if (jsonInputItem.HasOptionalAttribute("RegularExpression", typeof(string), nowParsing))
					regularExpression	= new Regex(Convert.ToString(jsonInputItem["RegularExpression"]));

				// "Placeholder", whether a string or an object with "Text", fills InputHint.
				if (jsonInputItem.ContainsKey("Placeholder"))
				{
					var itemType = jsonInputItem["Placeholder"].GetType();
					if (itemType == typeof(string))
					{
						if (jsonInputItem.HasOptionalAttribute("Placeholder", typeof(string), nowParsing))
							inputHint = Convert.ToString(jsonInputItem["Placeholder"]);
					}
					else if (itemType == typeof(Dictionary<string, object>))
					{
						if ((jsonInputItem["Placeholder"] as Dictionary<string, object>).HasOptionalAttribute("Text", typeof(string), nowParsing))
							inputHint = Convert.ToString((jsonInputItem["Placeholder"] as Dictionary<string, object>)["Text"]);
					}
				}

				// The arguments must fit the subclass constructor's types. defaultValue is always
				// a string or null at this point.
				var retItem = (T)Activator.CreateInstance(typeof(T), new object[] { param, isOptional, defaultValue, weight, placeholder });

				(retItem as CommonInputItem).RegularExpression = regularExpression;
				(retItem as CommonInputItem).HiddenParams = hiddenParams;

				// Decimal-valued items get their default parsed with the invariant culture:
				// "1,234.50" becomes 1234.50m. An unparsable default leaves the item empty instead
				// of failing the parse.
				object initialValue = defaultValue;
				if (defaultValue != null && (retItem as CommonInputItem)._getValueType() == typeof(decimal))
				{
					decimal parsedAmount;
					initialValue = decimal.TryParse((string)defaultValue, NumberStyles.Number, CultureInfo.InvariantCulture, out parsedAmount) ? (object)parsedAmount : null;
				}
				(retItem as CommonInputItem).SetParamValue(initialValue);
				(retItem as CommonInputItem).InputHint = inputHint;

				return retItem;
			}
			#endregion

			#region Processing Params
			//Добавляется совпадение, если имя текущей переменной сответствует запрошенной
			public override bool ContainsParam(string ParamName)
			{
				// A plain string comparison: case-sensitive, with no trimming.
				return this.Param == ParamName;
			}

			//добавить данные в список для последующей передачи
			public override void PutValue(List<KeyValuePair<string, string>> res)
			{
				// The value is sent only when the item is filled and valid, so an invalid entry is
				// left out without any signal.
				if (!IsEmpty)
					if (IsValid)
						res.Add(new KeyValuePair<string,string>(Param, _getValue()));

				// Hidden pairs are added after the item's own value, in dictionary order.
				if (HiddenParams != null)
					foreach (var one in HiddenParams)
						res.Add(new KeyValuePair<string,string>(one.Key, one.Value));
			}

			//получение типа значений, проходящих обработку в текущем объекте
			protected virtual Type _getValueType()			{ return typeof(string); }
			//сохранения значения объекта
			public override void SetParamValue(object ParamValue)
			{
				// Null clears the value and the filled flag.
				if (ParamValue == null)
				{
					Value = null;
					return;
				}

				// The runtime type must equal _getValueType exactly. For example, an int 100
				// passed to an amount item throws ArgumentException, while 100m is accepted.
				if (ParamValue.GetType() != _getValueType())
					throw new System.ArgumentException(string.Format("Неверный тип аргумента '{0}'", ParamValue.GetType()), "paramValue");

				Value = ParamValue;
			}
			#endregion

			#region ToString
			//Функция для строкового вывода объекта
			public override string ToString ()
			{
				return string.Format("{0}: Param = {1}, Value = {2}", base.GetType().Name, Param, Value);
			}
			#endregion
		}

		//Текст, вводимый через клавиатуру
		public class TextInputItem : CommonInputItem
		{
			//Признак того, что ввод символом в поле ввода будет скрыт
			private bool _isPassword = false;
			public bool IsPassword { get { return _isPassword; } protected set { _isPassword = value; } }
			//Длина вводимого значения
			public long	MaxTextLength;



			//Тип вводимых с помощью клавиатуры значений
			public enum KeyboardTypeEnum
			{
				All,
				Numeric,
				/// <summary>
				/// Number is an alias with the same value as Numeric.
				/// </summary>
				Number = Numeric
			}
			//Тип вводимых с помощью клавиатуры значений - номера телефонов, email'а и т.п.
			public KeyboardTypeEnum KeyboardType;

			//стандартный конструктор
			public TextInputItem(string Param, bool IsOptional, string defaultValue, double Weight, string Placeholder)
				: base(Param, IsOptional, defaultValue, Weight, Placeholder)
			{
			}

			public static new TextInputItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				// Runs the shared parse first, then adds the keyboard, length and password
				// settings.
				var retItem = CommonInputItem.Parse<TextInputItem>(jsonItem, nowParsing);

				if (jsonItem.HasOptionalAttribute("Keyboard", typeof(string), nowParsing))
				{
					// Only "text" and "number" are recognised. Any other value leaves KeyboardType
					// at its default, All.
					switch ((string)jsonItem["Keyboard"])
					{
						case "text":
							retItem.KeyboardType = KeyboardTypeEnum.All;
							break;
						case "number":
							retItem.KeyboardType = KeyboardTypeEnum.Numeric;
							break;
						default:
							break;
					}
				}

				// MaxTextLength is only stored here and is not enforced by _isValid.
				if (jsonItem.HasOptionalAttribute("MaxLength", typeof(long), nowParsing))
					retItem.MaxTextLength = (long)jsonItem["MaxLength"];

				// Type is known to be present at this point, because CommonItem.Parse already
				// checked it.
				if ((string)jsonItem["Type"] == "password")
					retItem.IsPassword = true;

				return retItem;
			}

			#region Checkers
			/// <summary>
			/// Without a pattern, any non-whitespace text passes. With one, IsMatch accepts a match
			/// anywhere in the text unless the pattern is anchored, so "\d" accepts "a1b".
			/// </summary>
			protected override bool _isValid() { return RegularExpression == null ? !string.IsNullOrWhiteSpace((string)Value) : RegularExpression.IsMatch((string)Value); }
			#endregion
		
			/// <summary>
			/// The value is sent as its string form.
			/// </summary>
			protected override string _getValue() { return IsEmpty ? null : Convert.ToString(Value); }

			protected override Type _getValueType() { return typeof(string); }
		}

		//Введеная через экран, смс или другим источником капча
		public class CaptchaInputItem : CommonInputItem
		{
			//Сериализованное в ASCII изображение, содержащее CAPTCHA
			string _imageBase64;
			public string ImageBase64 { get { return _imageBase64; } set { _imageBase64 = value; } }

			//Ссылка для перезагрузки изображения с новым значением CAPTCHA
			//Если reload-url == "", то это значит, что сейчас требуется ввести смс-код для подтверждения платежа
			string _reloadUrl;
			public string ReloadUrl { get { return _reloadUrl; } protected set { _reloadUrl = value; } }

			//стандартный конструктор
			public CaptchaInputItem(string Param, bool IsOptional, string defaultValue, double Weight, string Placeholder)
				: base(Param, IsOptional, defaultValue, Weight, Placeholder)
			{
			}

			public static new CaptchaInputItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				var retItem = CommonInputItem.Parse<CaptchaInputItem>(jsonItem, nowParsing);

				if (jsonItem.HasOptionalAttribute("ImageBase64", typeof(string), nowParsing))
				{ 
					var tmpImage = Convert.ToString(jsonItem["ImageBase64"]);

					// Keeps only what follows ";base64,", so "data:image/png;base64,XYZ" becomes
					// "XYZ". Strings without that marker are stored as they are.
					if (tmpImage.Contains(";base64,"))
					{
						retItem.ImageBase64 = tmpImage.Split(new string[] { ";base64," }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
					}
					else
						retItem.ImageBase64 = tmpImage;
				}
				
				// ReloadUrl stays null when absent, which is different from the empty string
				// described above.
				if (jsonItem.HasOptionalAttribute("ReloadUrl", typeof(string), nowParsing))
					retItem.ReloadUrl		= Convert.ToString(jsonItem["ReloadUrl"]);

				return retItem;
			}

			#region Checkers
			protected override bool _isValid() { return RegularExpression == null ? !string.IsNullOrWhiteSpace((string)Value) : RegularExpression.IsMatch((string)Value); }
			#endregion

			protected override string _getValue() { return IsEmpty ? null : Convert.ToString(Value); }
		}

		//Не видимый элемент формы, который скрыто передается на сервер
		public class HiddenInputItem : CommonInputItem
		{
			//стандартный конструктор
			public HiddenInputItem(string Param, bool IsOptional, string defaultValue, double Weight, string Placeholder)
				: base(Param, IsOptional, defaultValue, Weight, Placeholder)
			{
			}

			public static new HiddenInputItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				// Needs nothing beyond the shared attributes. The value normally comes from
				// "Parameter".
				return CommonInputItem.Parse<HiddenInputItem>(jsonItem, nowParsing);
			}

			#region Checkers
			protected override bool _isValid() { return RegularExpression == null ? !string.IsNullOrWhiteSpace((string)Value) : RegularExpression.IsMatch((string)Value); }
			#endregion
		
			protected override string _getValue() { return IsEmpty ? null : Convert.ToString(Value); }		
		}

		//Ввод числа
		public class NumberInputItem : CommonInputItem
		{
			//Максимальная длина числа
			public long	MaxTextLength;

			//стандартный конструктор
			public NumberInputItem(string Param, bool IsOptional, string defaultValue, double Weight, string Placeholder)
				: base(Param, IsOptional, defaultValue, Weight, Placeholder)
			{
			}

			//парсинг элемента
			public static new NumberInputItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				// The value stays a string; MaxLength is stored but not checked.
				var retItem = CommonInputItem.Parse<NumberInputItem>(jsonItem, nowParsing);

				if (jsonItem.HasOptionalAttribute("MaxLength", typeof(long), nowParsing))
					retItem.MaxTextLength = (long)jsonItem["MaxLength"];

				return retItem;
			}

			#region Checkers
			/// <summary>
			/// Checks only the regex or for non-whitespace text, not whether the text is a number.
			/// </summary>
			protected override bool _isValid() { return RegularExpression == null ? !string.IsNullOrWhiteSpace((string)Value) : RegularExpression.IsMatch((string)Value); }
			#endregion
		
			protected override string _getValue() { return IsEmpty ? null : Convert.ToString(Value); }		
		}

		//Ввод телефона
		public class PhoneInputItem : CommonInputItem
		{
			//стандартный конструктор
			public PhoneInputItem(string Param, bool IsOptional, string defaultValue, double Weight, string Placeholder)
				: base(Param, IsOptional, defaultValue, Weight, Placeholder)
			{
			}

			//парсинг элемента
			public static new PhoneInputItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				// Uses the shared parse only; any phone format must come from RegularExpression.
				var retItem = CommonInputItem.Parse<PhoneInputItem>(jsonItem, nowParsing);

				return retItem;
			}

		#region Checkers
			protected override bool _isValid() { return RegularExpression == null ? !string.IsNullOrWhiteSpace((string)Value) : RegularExpression.IsMatch((string)Value); }
			#endregion
		
			protected override string _getValue() { return IsEmpty ? null : Convert.ToString(Value); }		
		}

		//Ввод суммы платежа для валюты
		public class AmountInputItem : CommonInputItem
		{
			//Минимальная сумма платежа на данной операции
			public decimal? Minimum;
			//Максимальная сумма платежа на данной операции
			public decimal? Maximum;
			//Буквенный код валюты
			public string	Currency;

			//Стандартный конструктор
			public AmountInputItem(string Param, bool IsOptional, string defaultValue, double Weight, string Placeholder)
				: base(Param, IsOptional, defaultValue, Weight, Placeholder)
			{
			}

			//Парсинг объекта
			public static new AmountInputItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				// Minimum, Maximum and Currency are optional and stay null when absent.
				var retItem = CommonInputItem.Parse<AmountInputItem>(jsonItem, nowParsing);

				if (jsonItem.HasOptionalAttribute("Minimum", typeof(decimal), nowParsing))
					retItem.Minimum = Convert.ToDecimal(jsonItem["Minimum"]);

				if (jsonItem.HasOptionalAttribute("Maximum", typeof(decimal), nowParsing))
					retItem.Maximum = Convert.ToDecimal(jsonItem["Maximum"]);

				if (jsonItem.HasOptionalAttribute("Currency", typeof(string), nowParsing))
					retItem.Currency = Convert.ToString(jsonItem["Currency"]);

				return retItem;
			}

			#region Checkers
			public override bool IsValid
			{
				get { if (!IsEmpty) return _isValid();return IsOptional; }
			}

			protected override bool _isValid()
			{
				// Both bounds are inclusive. With Minimum 10 and Maximum 500, both 10 and 500
				// pass, while 9.99 fails. The regex is not consulted for amounts.
				if (Minimum.HasValue)
					if ((decimal)Value < Minimum.Value)
						return false;

				if (Maximum.HasValue)
					if ((decimal)Value > Maximum.Value)
						return false;

				return true;
			}

			#endregion

			/// <summary>
			/// The decimal is formatted with the shared BaseSource.DOUBLE_FORMAT string.
			/// </summary>
			protected override string _getValue() { return ((decimal)Value).ToString(Core.DL.BaseSource.DOUBLE_FORMAT); }
			/// <summary>
			/// This makes SetParamValue accept only decimal values and makes Parse&lt;T&gt; parse
			/// the default into a decimal.
			/// </summary>
			protected override Type _getValueType() { return typeof(decimal); }
		}

		//Выпадающий список
		public class SelectInputItem : CommonInputItem
		{
			//Отдельные элементы списка
			public class OptionItem
			{
				public string Value;
				public string Text;
				public bool IsDefault;

				public OptionItem(string Value, string Text, bool IsDefault)
				{
					this.Value		= Value;
					this.Text		= Text;
					this.IsDefault	= IsDefault;
				}

				/// <summary>
				/// "Value" and "Text" are required for each option; IsDefault is false unless it is
				/// given.
				/// </summary>
				public static OptionItem Parse(Dictionary<string, object> jsonOption, string nowParsing)
				{
					bool isDefault = false;

					jsonOption.CheckAttribute("Value", typeof(string), nowParsing);
					var value		= Convert.ToString(jsonOption["Value"]);
					jsonOption.CheckAttribute("Text", typeof(string), nowParsing);
					var text		= Convert.ToString(jsonOption["Text"]);
					if (jsonOption.HasOptionalAttribute("IsDefault", typeof(bool), nowParsing))
						isDefault	= (bool)jsonOption["IsDefault"];

					return new OptionItem(value, text, isDefault);
				}

				public override string ToString ()
				{
					return Text;
				}
			}

			//признак того, что элемент будет иметь вид переключетелей
			public bool IsRadio { get; protected set; }

			//список элементов для циклического перелистывания
			public List<OptionItem> Options;

			//стандартный конструктор
			public SelectInputItem(string Param, bool IsOptional, string defaultValue, double Weight, string Placeholder)
				: base(Param, IsOptional, defaultValue, Weight, Placeholder)
			{
				// The list is created here, so Parse can add options straight after the shared
				// parse has built the item.
				Options = new List<OptionItem>();
			}

			//парсинг объекта
			public static new SelectInputItem Parse(Dictionary<string, object> jsonItem, string nowParsing)
			{
				var retItem = CommonInputItem.Parse<SelectInputItem>(jsonItem, nowParsing);

				// "Options" is required. Every option receives the item's path, without an index.
				jsonItem.CheckAttribute("Options", typeof(List<object>), nowParsing);
				foreach (var option in jsonItem["Options"] as List<object>)
				{
					retItem.Options.Add(OptionItem.Parse(option as Dictionary<string, object>, nowParsing));
				}

				// A "radiobutton" item differs from a "dropdown" item only by this flag.
				if ((string)jsonItem["Type"] == "radiobutton")
					retItem.IsRadio = true;

				return retItem;
			}

			#region Checkers
			/// <summary>
			/// A filled value is valid only if it equals some option's Value exactly, with a
			/// case-sensitive comparison.
			/// </summary>
			protected override bool _isValid() { return IsEmpty ? IsOptional : Options.Select(a => a.Value).Contains(Convert.ToString(Value)); }
			#endregion
		
			protected override string _getValue() { return Convert.ToString(Value); }		
			protected override Type _getValueType() { return typeof(string); }
		}
	}
}
