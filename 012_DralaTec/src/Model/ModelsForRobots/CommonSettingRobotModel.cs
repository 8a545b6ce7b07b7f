using System;
using System.Runtime.Serialization;

namespace DralaTec.Model.ModelsForRobots
{
  /// <summary>
  /// Shared robot settings. Each setter raises the global Rebuild flag so that dependent state is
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
        // The flag is raised on every assignment, even when the value does not change.
        // MainWindowViewModel.Settings must already exist, or the assignment throws a
        // NullReferenceException.
        MainWindowViewModel.Settings.Rebuild = true;
      }
    }
    public bool IsClosePosAfterStopRobot
    {
      get => _isClosePosAfterStopRobot;
      set
      {
        _isClosePosAfterStopRobot = value;
        // Same rule as IsAddTradesHandRobot: any assignment marks the settings for rebuild.
        MainWindowViewModel.Settings.Rebuild = true;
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
