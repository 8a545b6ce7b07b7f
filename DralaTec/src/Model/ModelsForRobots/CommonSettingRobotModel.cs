using System;
using System.Runtime.Serialization;
using BelbeNor;

namespace DralaTec.Model.ModelsForRobots
{
  /// <summary>
  /// Shared robot settings. Each setter announces the change so that dependent state is
  /// rebuilt.
  /// </summary>
  [Serializable]
  public class CommonSettingRobotModel : ViewModelBase, ISerializable
  {
    private bool _isAddTradesHandRobot;
    private bool _isClosePosAfterStopRobot;

    public bool IsAddTradesHandRobot
    {
      get => _isAddTradesHandRobot;
      set
      {
        _isAddTradesHandRobot = value;
        // Every assignment is announced, even when the value does not change.
        OnPropertyChanged();
      }
    }
    public bool IsClosePosAfterStopRobot
    {
      get => _isClosePosAfterStopRobot;
      set
      {
        _isClosePosAfterStopRobot = value;
        OnPropertyChanged();
      }
    }

    #region Serialization

    public void GetObjectData(SerializationInfo info, StreamingContext context) { }

    #endregion
    #region NewInstance
    public CommonSettingRobotModel() { }

    public CommonSettingRobotModel(CommonSettingRobotModel ttm)
    {
      Copy(ttm);
    }

    public void Copy(CommonSettingRobotModel ttm)
    {
    }
    #endregion

    #region Serialization

    public CommonSettingRobotModel(SerializationInfo info, StreamingContext context)
    {
      
    }

    #endregion

  }
}
