namespace Silver.Configuration
{
  //Specifies how a BaseEntityProperty of a LookupType may be changed.
  public enum BaseEntityPropertyAddNewModes
  {
    //The text of the BaseEntityProperty cannot be changed.
    ReadOnly = 0,
    //A drop-down list is presented to allow a different value to be selected, but the it is possible to enter values not already present in the list.
    Propose = 1,
    //The text of the BaseEntityProperty is still readonly, but it is a Lookup Type, and a DropDownList is to be presented to allow the BaseEntityProperty to be changed to any value of the BusinessEntity referred to..
    None = 2
  }
}
