/*
 * Defines the course record and an in-memory course list shared through one lazily created
 * instance that starts with three courses. Controllers read and replace entries by zero-based
 * position, and the list can be enumerated directly or through Courses.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MvcSkeleton.Models
{
    public class Course
    {
        public Course()
        {
            // Id -1 and the "undefined" text mark a course whose fields have not been set yet, as
            // when the create form starts.
            this.Id = -1;
            this.Number = "undefined";
            this.Name = "undefined";
            this.Instructor = "undefined";
        }

        public int Id { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public string Instructor { get; set; }
    }

    public class CourseList : IEnumerable<Course>
    {
        public List<Course> Courses { get; set; } = new List<Course>();

        public int size ()
        {
            return this.Courses.Count;
        }

        public void add (Course crs)
        {
            this.Courses.Add(crs);
        }

        public bool delete (int index)
        {
            // An index outside 0 to size() - 1 leaves the list unchanged and returns false; within
            // range, the later items shift down by one.
            if (0 <= index && index < this.size())
            {
                this.Courses.RemoveAt(index);
                return true;
            }
            return false;
        }

        private CourseList()
        {
            Course c = new Course
            {
                Id = 1,
                Number = "CSE686",
                Name = "Internet Programming",
                Instructor = "Hartwell",
            };
            this.Courses.Add(c);
            c = new Course
            {
                Id = 2,
                Number = "CSE687",
                Name = "Object Oriented Design",
                Instructor = "Hartwell",
            };
            this.Courses.Add(c);
            c = new Course
            {
                Id = 3,
                Number = "CSE775",
                Name = "Distributed Objects",
                Instructor = "Hartwell",
            };
            this.Courses.Add(c);
        }

        /// <summary>
        /// Null until the first getInstance call, after which all callers share one list.
        /// </summary>
        private static CourseList instance { get; set; } = null;

        public static CourseList getInstance()
        {
            if (instance == null)
            {
                instance = new CourseList();
            }
            return instance;
        }

        /// <summary>
        /// Unlike delete, this passes the index straight to List, so an out-of-range index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Course this[int i]
        {
            get { return this.Courses[i]; }
            set { this.Courses[i] = value; }
        }
        public IEnumerator<Course> GetEnumerator()
        {
            return Courses.GetEnumerator();
        }

        /// <summary>
        /// Non-generic enumeration reuses the generic enumerator, so both walk Courses.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    };
}
