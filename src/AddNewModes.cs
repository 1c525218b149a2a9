namespace Silver.Configuration
{
  /// <summary>
  /// Specifies how a new item could be added to a BusinessEntityProperty.
  /// </summary>
  public enum AddNewModes
  {
    /// <summary>
    /// Adding new items is not allowed (readonly). If a value is null, or not found, and IsNullable = False, and ForeignKeys = True, then the value will be set to the value of the first record in the related BusinessEntity.
    /// </summary>
    None = 0,
    /// <summary>
    /// It is allowed to create new items. A Add button is made available in the grid for creating new items. When such a value is entered in a BusinessEntityProperty, a new type BusinessEntity is created.
    /// </summary>
    Create = 1,
    /// <summary>
    /// It is allowed to retrieve new items. Anytime a new item is created for the related BusinessEntity, a drop-down is created in grids for the reference BusinessEntityProperty so that a different record may be selected from the related BusinessEntity. If False, then the drop-down list will only include the current value, but still use a replacement textbox. This is normally placed on the added side of the relationship.
    /// </summary>
    Retrieve = 2,
    /// <summary>
    /// It is allowed to create new or retrieve item.
    /// </summary>
    Both = 3
  }
}
