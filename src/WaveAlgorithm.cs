/*
 * Breadth-first searches over a 2D grid. adjacent supplies a cell's neighbours, and predicate
 * decides from the cell's value whether it may be entered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class WaveAlgorithm {
    public static List<Vector2Int> GetArea<T>(T[,] field, Vector2Int start, Func<Vector2Int, IEnumerable<Vector2Int>> adjacent, Predicate<T> predicate) {
        // start is part of the area without any predicate test. Every coordinate that adjacent
        // returns must index inside field.
        var area = new List<Vector2Int> {start};
        var queue = new Queue<Vector2Int>();
        queue.Enqueue(start);

        while (queue.Count > 0) {
            var current = queue.Dequeue();
            var neighbours = adjacent(current);
            foreach (var n in neighbours) {
                // Adding a cell when it is found keeps it from being queued twice. Contains scans
                // the whole list, so the cost grows with the square of the area.
                if (!area.Contains(n) && predicate(field[n.x, n.y])) {
                    queue.Enqueue(n);
                    area.Add(n);
                }
            }
        }
        return area;
    }

    public static List<Vector2Int> GetPath<T>(T[,] field, Vector2Int start, Vector2Int end, Func<Vector2Int, IEnumerable<Vector2Int>> adjacent, Predicate<T> predicate) {
        var path = new List<Vector2Int>();
        var visited = new List<PathNode> {new PathNode(start, null)};
        var queue = new Queue<PathNode>();
        queue.Enqueue(visited[0]);

        while (queue.Count > 0) {
            var current = queue.Dequeue();
            // Because of breadth-first order, the first time end is dequeued it has been reached
            // in the fewest steps.
            if (current.coords == end) {
                //record and return path
                while (current.previous != null) {
                    path.Add(current.coords);
                    current = current.previous;
                }
                path.Add(current.coords);
                // The back-links run from end to start, so reversing gives start to end inclusive;
                // if start equals end, the path is that single cell.
                path.Reverse();
                return path;
            }

            var neighbours = adjacent(current.coords);
            foreach (var n in neighbours) {
                if (visited.All(node => node.coords != n) && (predicate(field[n.x, n.y])) ) {
                    visited.Add(new PathNode(n, current));
                    queue.Enqueue(visited[visited.Count - 1]);
                }
            }
        }
        // This is reached only when end cannot be reached, so an empty list means there is no
        // path.
        return path;
    }

    class PathNode {
        public readonly Vector2Int coords;
        public readonly PathNode previous;
        public PathNode(Vector2Int coords, PathNode previous) {
            this.coords = coords;
            this.previous = previous;
        }
    }
}
