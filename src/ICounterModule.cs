/*
 * Counter registry contract, where GetCounters<T> has no constraint and returns BaseCounter items
 * whatever T is.
 */
using System.Collections.Generic;

public interface ICounterModule
{
    List<BaseCounter> GetCounters<T>();

    void AddCounter(BaseCounter counter);

    void RemoveCounter(BaseCounter counter);

    void CleanCountersList();
}
