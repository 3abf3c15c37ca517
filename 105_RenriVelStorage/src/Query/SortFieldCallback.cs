using System;

namespace RenriVel.Storage.Query;

/// <summary>
/// Sıralama alanı geri arama metodu.
/// </summary>
/// <param name="item">Öğe.</param>
/// <returns>Geri dönen değer.</returns>
public delegate IComparable SortFieldCallback(IComparable item);
