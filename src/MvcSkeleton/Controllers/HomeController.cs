/*
 * Answers its Index action with a plain text string instead of a view.
 */
using System;
using Microsoft.AspNetCore.Mvc;

namespace MvcSkeleton.Controllers
{
    public class HomeController : Controller
    {
        public string Index()
        {
            return "Index invoked in HomeController";
        }
    }
}
