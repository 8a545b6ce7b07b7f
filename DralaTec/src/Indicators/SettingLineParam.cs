using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DralaTec.Indicators
{
  /// <summary>
  ///Настройки для параметра 
  /// </summary>
  [Serializable]
  public class SettingLineParam : ISerializable
  {
    /// <summary>
    /// Имя параметра
    /// </summary>
    private string nameConst;

    /// <summary>
    /// Имя параметра
    /// </summary>
    public string Name
    {
      get { return nameConst; }
      set { nameConst = value; }
    }

    /// <summary>
    /// Значение для настройки
    /// </summary>
    private double ValueConst;

    /// <summary>
    /// Значение для настройки
    /// </summary>
    public double Value
    {
      get { return ValueConst; }
      set { ValueConst = value; }
    }

    /// <summary>
    /// Минимальное значение для настройки
    /// </summary>
    /// <summary>
    /// Период расчета линии (целое значение параметра)
    /// </summary>
    public int Period
    {
      get { return (int)ValueConst; }
      set { ValueConst = value; }
    }

    private double MinConst;

    /// <summary>
    /// Минимальное значение для настройки
    /// </summary>
    public double Min
    {
      get { return MinConst; }
      set { 
          MinConst = value;
          // Setting Min pulls Value up into range, and setting Max pulls it down. The order of the
          // two calls matters: if Min is greater than Max, whichever is set last wins.
          if (ValueConst <= MinConst)
              ValueConst = MinConst;
      }
    }

    /// <summary>
    /// Максимальное значение для настройки
    /// </summary>
    private double MaxConst;

    /// <summary>
    /// Максимальное значение для настройки
    /// </summary>
    public double Max
    {
      get { return MaxConst; }
      set { 
          MaxConst = value;
          if (ValueConst >= MaxConst)
              ValueConst = MaxConst;
      }
    }

    /// <summary>
    /// Шаг для настройки
    /// </summary>
    private double StepConst;

    /// <summary>
    /// Шаг для настройки
    /// </summary>
    public double Step
    {
      get { return StepConst; }
      set { StepConst = value; }
    }

    /// <summary>
    /// Значение из списка строк
    /// </summary>
    private string ValueStringConst;

    /// <summary>
    /// Значение из списка строк
    /// </summary>
    public string ValueString
    {
      get
      {
        // The first list item is used as a lazy default and stored on first read, so a later
        // change to the list does not update it.
        if (ValueStringConst == null && ListStringConst != null && ListStringConst.Count > 0)
          ValueStringConst = ListStringConst[0];
        return ValueStringConst;
      }
      set { ValueStringConst = value; }
    }

    /// <summary>
    /// Список с строками для указания величины
    /// </summary>
    private List<string> ListStringConst;

    /// <summary>
    /// Список с строками для указания величины
    /// </summary>
    public List<string> ListString
    {
      get { return ListStringConst; }
      set { ListStringConst = value; }
    }

    #region ISerializable Members

    /// <summary>
    /// Метод для сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("name", nameConst);
      info.AddValue("Value", ValueConst);
      info.AddValue("min", MinConst);
      info.AddValue("max", MaxConst);
      info.AddValue("step", StepConst);
      info.AddValue("ValueList", ValueStringConst);
      info.AddValue("ListString", ListStringConst);
    }

    #endregion

    /// <summary>
    /// Конструктор для десериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public SettingLineParam(SerializationInfo info, StreamingContext context)
    {
      // Fields are read by enumeration, so missing names leave their defaults instead of throwing
      // as GetValue would. A field set this way skips the Min and Max clamping.
      var enumerator = info.GetEnumerator();

      while (enumerator.MoveNext())
      {
        switch (enumerator.Name)
        {
          case "name":
            nameConst = (string)enumerator.Value;
            break;
          case "Value":
            ValueConst = (double)enumerator.Value;
            break;
          case "min":
            MinConst = (double)enumerator.Value;
            break;
          case "max":
            MaxConst = (double)enumerator.Value;
            break;
          case "step":
            StepConst = (double)enumerator.Value;
            break;
          case "ValueList":
            ValueStringConst = (string)enumerator.Value;
            break;
          case "ListString":
            ListStringConst = (List<string>)enumerator.Value;
            break;
        }
      }
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <summary>
    /// Описание выходной линии индикатора с именем name
    /// </summary>
    public SettingLineParam(string name)
    {
      Name = name;
    }

    public string TextName { get; set; }

    public LineIndi Line { get; set; }

    public bool isShowLine { get; set; }

    public BelbeNor.Config.CfgBelbeNor.EnumTypeLine TypeLine { get; set; }

    [System.Xml.Serialization.XmlIgnore]
    public System.Drawing.Color ClrLine { get; set; }

    public int WidthLine { get; set; } = 1;

    public BelbeNor.Config.CfgBelbeNor.EnumTypeShape TypeShape { get; set; }

    public int SizeShape { get; set; }

    public SettingLineParam()
    {
    }

    /// <summary>
    /// Параметр индикатора вида lineSetting (период, цвет, метод расчета ...)
    /// </summary>
    public SettingLineParam(ParamIndicators.LineSettingType lineSetting)
    {
      LineSetting = lineSetting;
    }

    public ParamIndicators.LineSettingType LineSetting { get; set; }

    public ParamIndicators.SettingsVar TypeSettingsVar { get; set; }

    /// <summary>
    /// Имя, вид линии, целое значение и цвет параметра (те же, что Name, TypeLine, Period и ClrLine)
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public string NameParam { get => Name; set => Name = value; }

    [System.Xml.Serialization.XmlIgnore]
    public BelbeNor.Config.CfgBelbeNor.EnumTypeLine EnumTypeLine { get => TypeLine; set => TypeLine = value; }

    [System.Xml.Serialization.XmlIgnore]
    public int ValueInt { get => Period; set => Period = value; }

    [System.Xml.Serialization.XmlIgnore]
    public System.Drawing.Color ColorLine { get => ClrLine; set => ClrLine = value; }

    /// <summary>
    /// Прозрачность цвета, номер линии индикатора, к которой относится цвет, и метод расчета
    /// </summary>
    public int Aplha { get; set; }

    public int EnumIndicatorLine { get; set; }

    public ParamIndicators.EnumMethodCalcultaion Value_MethodCalcultaion { get; set; }

    /// <summary>
    /// Цена, от которой считается индикатор
    /// </summary>
    public ParamIndicators.EnumPriceSeries EnumPriceSeries { get; set; }

    /// <summary>
    /// Клонировать параметр
    /// </summary>
    public SettingLineParam(SettingLineParam line)
    {
      Name = line.Name;
      Value = line.Value;
      // This goes through the property setters, so Min and Max clamp the copied Value. Min is set
      // before Max, so a source whose Value is outside its own bounds ends up clamped here.
      Min = line.Min;
      Max = line.Max;
      Step = line.Step;
      // Reading line.ValueString can store that source's first list item into the source object
      // itself.
      ValueString = line.ValueString;
      // The list reference is shared with the source, not copied, so changes to one object's list
      // show up in the other.
      ListString = line.ListString;
    }
  }
}
