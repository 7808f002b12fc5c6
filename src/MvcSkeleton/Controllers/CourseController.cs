/*
 * Serves list, details, edit, create and delete pages over one shared CourseList. Every action
 * fetches the singleton, so any change a request makes is seen by all later requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using MvcSkeleton.Models;

namespace MvcSkeleton.Controllers
{
   public class CourseController : Controller
    {
        public ViewResult Index()
        {
            CourseList cl = CourseList.getInstance();
            IEnumerable<Course> currentCourses = cl.Courses;
            return View(currentCourses);
        }

        public ViewResult Details(int id)
        {
            CourseList cl = CourseList.getInstance();
            // The route id is a one-based position, so id 2 reads the second course in list order.
            Course crs = cl[id - 1];
            return View("Details", crs);
        }

        [HttpGet]
        public IActionResult Edit(int id)
        {
            CourseList cl = CourseList.getInstance();
            Course crs = cl[id - 1];
            return View(crs);
        }

        [HttpPost]
        public IActionResult Edit(int id, Course crs)
        {
            CourseList cl = CourseList.getInstance();
            // Keeps the stored Id, so the posted form data cannot change it.
            crs.Id = cl[id - 1].Id;
            cl[id - 1] = crs;
            return RedirectToAction("Index");
        }

        [HttpGet]
        public IActionResult Create(int id)
        {
            CourseList cl = CourseList.getInstance();
            Course crs = new Course();
            // Proposes the next Id as one above the largest: Ids 1, 2 and 3 give 4, and an empty
            // list gives 1.
            crs.Id = cl.Select(c => c.Id).DefaultIfEmpty(0).Max() + 1;
            return View("Create", crs);
        }

        [HttpPost]
        public IActionResult Create(int id, Course crs)
        {
            CourseList cl = CourseList.getInstance();
            cl.add(crs);
            return RedirectToAction("Index");
        }

        public IActionResult Delete(int id)
        {
            CourseList cl = CourseList.getInstance();
            // An out-of-range position removes nothing because delete then returns false, and that
            // result is not checked.
            cl.delete(id - 1);
            return RedirectToAction("Index");
        }
    }
}
