namespace Silver.Configuration
{
  //DeleteModes describes what action should be taken when the DataLayer.Delete method is called when a BusinessEntity is still in use.
  public enum DeleteModes
  {
    //The BusinessEntity being deleted will also be deleted.
    Delete = 0,
    //The BusinessEntity being deleted will not be deleted if it is still being used. DataLayer.Validate will return False.
    None = 1
  }
}
