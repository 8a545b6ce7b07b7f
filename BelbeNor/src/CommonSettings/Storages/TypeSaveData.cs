namespace BelbeNor.CommonSettings.Storages
{
    /// <summary>
    /// Тип сохранения данных; число - код, под которым StoragesSettingModel хранит тип (SaveDataType...)
    /// </summary>
    public enum TypeSaveData
    {
        NotSave = 0,
        DataBase = 1,
        File = 2
    }
}
