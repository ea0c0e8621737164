/*
 * Holds a position and a radius as public fields set by the constructor.
 */
using UnityEngine;

public class Circle{
    public Vector3 position_;
    public float radii_;
    public Circle(Vector3 position, float radii){
        position_ = position;
        radii_ = radii;
    }
}
