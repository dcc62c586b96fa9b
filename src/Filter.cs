/*
 * Contract for a filter that takes double samples, returns a value and resets to a start value.
 */
using UnityEngine;

public interface Filter
{
    void push(double datum);
    double get();
    void reset(double init);
}
