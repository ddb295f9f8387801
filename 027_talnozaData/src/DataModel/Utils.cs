namespace talnoza.Data.DataModel
{
    /// <summary>
    /// Builds a new child item for a collection.
    /// </summary>
    public delegate object NewItemChildFactory();
    public delegate object NewObjectByType(string stype);
    /// <summary>
    /// How much of an entity and its linked entities is loaded; each level above Level1 loads
    /// linked entities one level lower.
    /// </summary>
    public enum loadLevel
    {
        NewObject, //objeto recën creado
        Uncompleted, //información incompleta, no usarse para load
        Minimum,  // solo información de presentación
        Level1, // class field=.value usado para listas
        Level2, // class field + information about first level subfields retrieving other object retrieving LVL1
        Level3, // class field + information about first level subfields retrieving LVL2
    }
}
